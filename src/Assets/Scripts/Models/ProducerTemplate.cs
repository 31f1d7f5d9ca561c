/*
 * Holds producer settings read from JSON and looks them up by producer type. ProducerTemplate
 * parses a resources map of name to Range, a product size Range, and a self-destroy flag that
 * defaults to false. ResourceProducerTemplatesPool maps each of seven ResourceProducerType values
 * to a template name. It then fetches that template from
 * ModelsManager.ModelsData.ProducerTemplates.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Base;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Models
{
    public class ProducerTemplate
    {
        public ProducerTemplate(JSONObject json)
        {
            Resources = new Dictionary<string, Range>();
            foreach (var resource in json.GetDictStringObject("resources"))
            {
                Resources[resource.Key] = resource.Value.GetRange();
            }
            ProductSize = json["product_size"].GetRange();
            SelfDestroyWhenEmpty = json.GetBoolField("self_destroy_when_empty", false);
        }

        public Dictionary<string, Range> Resources { get; set; }
        public Range ProductSize { get; set; }
        public bool SelfDestroyWhenEmpty { get; set; }
        /// <summary>
        /// Not read from the JSON; it stays null unless set elsewhere.
        /// </summary>
        public string DefaultPrefab { get; set; }
    }

    public class ResourceProducerTemplatesPool
    {
        /// <summary>
        /// Null until Init runs; a GetTemplate call before that throws NullReferenceException.
        /// </summary>
        private Dictionary<ResourceProducerType, string> _templateNames;

        public void Init()
        {
            FillNames();
        }

        private void FillNames()
        {
            _templateNames = new Dictionary<ResourceProducerType, string>();
            _templateNames[ResourceProducerType.Tree] = "tree";
            _templateNames[ResourceProducerType.WoodLogs] = "wood_logs";
            _templateNames[ResourceProducerType.Stone] = "stone";
            _templateNames[ResourceProducerType.SandStone] = "sand_stone";
            _templateNames[ResourceProducerType.MetalOreStone] = "metal_ore_stone";
            _templateNames[ResourceProducerType.SulfurOreStone] = "sulfur_ore_stone";
            _templateNames[ResourceProducerType.ClayStone] = "clay_stone";
        }

        /// <summary>
        /// A type with no name in _templateNames throws KeyNotFoundException.
        /// </summary>
        public ProducerTemplate GetTemplate(ResourceProducerType producerType)
        {
            return Controllers.ModelsManager.ModelsData.ProducerTemplates[_templateNames[producerType]];
        }
    }
}
