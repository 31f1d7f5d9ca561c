/*
 * Keeps a GameManager reference handed over through Init. Both message builders accept their
 * arguments and return null for any input, so callers receive no message object from them.
 */
using System.Collections.Generic;

using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models
{
  public class JsonMessageFactory
  {
    private GameManager _gameManager;

    public JsonMessageFactory()
    {
      
    }

    public void Init(GameManager gameManager)
    {
      _gameManager = gameManager;
    }

    public object BuildMessage(string messageType, object data, object additionalData = null)
    {
      return null;
    }

    public object BuildMessageFromJson(Dictionary<string, object> parsedJson)
    {
      return null;
    }
    
  }
}
