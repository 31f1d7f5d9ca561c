/*
 * Plain data pairing a converter type string with a string-to-int result map.
 */
namespace Assets.Scripts.Models.Items
{
    using System.Collections.Generic;

    public class ConversionOfItem
    {
        public string ConverterType;

        public Dictionary<string, int> ConvertResult;
    }
}
