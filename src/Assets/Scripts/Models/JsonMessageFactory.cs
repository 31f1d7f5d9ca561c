using System.Collections.Generic;

using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.LocationSystem;
using Assets.Scripts.Models.LocationSystemMessages.FriendlyCharacterMessages;
using Assets.Scripts.Models.LocationSystemMessages.FriendlyCharacters;
using Assets.Scripts.Models.LocationSystemMessages.LocationManagerMessages;
using Assets.Scripts.Models.LocationSystemMessages.WeatherManagerMessages;
using Assets.Scripts.MonsterSystem.Boss;
using Assets.Scripts.MonsterSystem.Boss.Zombie;
using Assets.Scripts.MonsterSystem.Boss.Zombie.Messages;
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
