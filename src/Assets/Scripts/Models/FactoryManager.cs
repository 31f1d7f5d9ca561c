/*
 * Gives global access to shared factories and pools through static properties. Each one is created
 * the first time it is read and then reused. The resource-producer and animal template pools also
 * get Init called before they are first returned.
 */
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class FactoryManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so it belongs to the type rather than to any component instance.
        /// </summary>
        private static ItemHolderFactory _itemHolderFactory;

        public static ItemHolderFactory ItemHolderFactory
        {
            get
            {
                if (_itemHolderFactory == null)
                {
                    _itemHolderFactory = new ItemHolderFactory();
                }
                return _itemHolderFactory;
            }
        }

        private static ItemBasePool _itemBasePool;

        public static ItemBasePool ItemBasePool
        {
            get
            {
                if (_itemBasePool == null)
                {
                    _itemBasePool = new ItemBasePool();
                }
                return _itemBasePool;
            }
        }

        private static JsonMessageFactory _jsonMessageFactory;

        public static JsonMessageFactory JsonMessageFactory
        {
            get
            {
                if (_jsonMessageFactory == null)
                {
                    _jsonMessageFactory = new JsonMessageFactory();
                }
                return _jsonMessageFactory;
            }
        }

        private static ResourceProducerTemplatesPool _resourceProducerTemplatesPool;

        public static ResourceProducerTemplatesPool ResourceProducerTemplatesPool
        {
            get
            {
                if (_resourceProducerTemplatesPool == null)
                {
                    _resourceProducerTemplatesPool = new ResourceProducerTemplatesPool();
                    // Init runs only once, when the pool is created, so later reads skip it.
                    _resourceProducerTemplatesPool.Init();
                }
                return _resourceProducerTemplatesPool;
            }
        }
        
        private static AnimalTemplatesPool _animalTemplatesPool;

        public static AnimalTemplatesPool AnimalTemplatesPool
        {
            get
            {
                if (_animalTemplatesPool == null)
                {
                    _animalTemplatesPool = new AnimalTemplatesPool();
                    // This Init is what fills the AnimalType-to-name map that GetTemplate relies
                    // on.
                    _animalTemplatesPool.Init();
                }
                return _animalTemplatesPool;
            }
        }
    }
}
