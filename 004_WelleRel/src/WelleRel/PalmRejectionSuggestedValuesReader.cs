/*
 * Loads a list of suggested palm-rejection values, each keyed by controller, sensor size and
 * sensitivity, from JSON that is either embedded in the assembly or stored under the working
 * directory, and answers lookups against that list. Every query first narrows the list to entries
 * whose controller matches a name derived from the selected device, so the table builder and the
 * single-value lookup share one filter. Load failures are printed to the console and leave an
 * empty list, so later queries yield no rows or the -1 fallback instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace WelleRel
{
    public class PalmRejectionSuggestedValuesReader
    {
        /// <summary>
        /// One JSON record; Json.NET fills these public fields by name during deserialization.
        /// </summary>
        public class SuggestedValueData
        {
            public string Controller;

            public float SensorSize;

            public string Sensitivity;

            public float SuggestedValue;
        }

        public enum SuggestedValueType
        {
            PalmRejection = 0
        }

        /// <summary>
        /// Set once by either constructor and not null afterwards, since both readers fall back to
        /// an empty list.
        /// </summary>
        public List<SuggestedValueData> LoadedValues;

        public PalmRejectionSuggestedValuesReader(SuggestedValueType _valueType)
        {
            // The enum name picks the embedded resource, e.g. PalmRejection gives
            // SuggestedValues_PalmRejection, to which the reader appends .json.
            string text = "SuggestedValues_" + _valueType.ToString();
            LoadedValues = ReadJsonFromResources(text);
        }

        public PalmRejectionSuggestedValuesReader(string _FileName)
        {
            LoadedValues = ReadJsonFromFile(_FileName);
        }

        /// <summary>
        /// Builds a tab-separated text grid: a header row of sensor sizes sorted ascending, each
        /// followed by a double quote, then one row per sensitivity in first-seen order. Each cell
        /// is a separate lookup, so duplicate records resolve to the first match.
        /// </summary>
        public string GetSuggestedValuesTable(Controller _controller)
        {
            List<SuggestedValueData> loadedValuesForController = GetLoadedValuesForController(_controller);
            List<string> list = new List<string>();
            List<float> list2 = new List<float>();
            int num = 0;
            int num2 = 0;
            foreach (SuggestedValueData item in loadedValuesForController)
            {
                if (!list.Contains(item.Sensitivity))
                {
                    list.Add(item.Sensitivity);
                    num++;
                }
                if (!list2.Contains(item.SensorSize))
                {
                    list2.Add(item.SensorSize);
                    num2++;
                }
            }
            list2.Sort();
            List<string> list3 = new List<string>();
            string text = " ---  \t  ";
            for (int i = 0; i < list2.Count; i++)
            {
                text = text + list2[i].ToString() + "\"\t  ";
            }
            list3.Add(text);
            for (int j = 0; j < list.Count; j++)
            {
                string text2 = list[j] + "\t  ";
                for (int k = 0; k < list2.Count; k++)
                {
                    string text3 = GetSuggestedValueForController(list[j], list2[k], _controller).ToString();
                    // The lookup's -1 fallback is shown as N/A, and a stored zero is shown as OFF.
                    if (text3 == "-1")
                    {
                        text3 = "N/A";
                    }
                    if (text3 == "0")
                    {
                        text3 = "OFF";
                    }
                    text2 = text2 + text3 + "\t  ";
                }
                list3.Add(text2);
            }
            string text4 = "";
            foreach (string item2 in list3)
            {
                // With fewer than five distinct sizes each row is indented and followed by a blank
                // line; wider tables use single line breaks.
                if (num2 < 5)
                {
                    text4 = text4 + "\t " + item2 + "\n\n";
                }
                else
                {
                    text4 = text4 + item2 + "\n";
                }
            }
            return text4;
        }

        /// <summary>
        /// Linear scan over the controller's records using exact float equality on the size;
        /// returns -1 when no record matches all three keys.
        /// </summary>
        public float GetSuggestedValueForController(string _Sensitivity, float _SensorSize, Controller _Controller)
        {
            foreach (SuggestedValueData loadedValuesForController in GetLoadedValuesForController(_Controller))
            {
                if (loadedValuesForController.Sensitivity == _Sensitivity && loadedValuesForController.SensorSize == _SensorSize)
                {
                    return loadedValuesForController.SuggestedValue;
                }
            }
            return -1f;
        }

        public List<SuggestedValueData> GetLoadedValuesForController(Controller _Controller)
        {
            // Takes the first space-separated word of the selected device and drops its last two
            // characters, e.g. "ABC12 rev" becomes "ABC"; a first word shorter than two characters
            // makes Remove throw.
            string text = _Controller.GetSelectedDevice().Split(' ')[0];
            text = text.Remove(text.Length - 2, 2);
            List<SuggestedValueData> list = new List<SuggestedValueData>();
            foreach (SuggestedValueData loadedValue in LoadedValues)
            {
                if (loadedValue.Controller == text)
                {
                    list.Add(loadedValue);
                }
            }
            return list;
        }

        public List<SuggestedValueData> GetLoadedValues()
        {
            return LoadedValues;
        }

        private List<SuggestedValueData> ReadJsonFromResources(string _fileName)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string text = null;
            string filename = _fileName + ".json";
            try
            {
                // Single throws unless exactly one resource name ends with the file name; that
                // exception is caught below and the method returns an empty list.
                if (executingAssembly.GetManifestResourceNames().Single((string str) => str.EndsWith(filename)) != null)
                {
                    text = executingAssembly.GetManifestResourceNames().Single((string str) => str.EndsWith(filename));
                    try
                    {
                        using (Stream input = executingAssembly.GetManifestResourceStream(text))
                        {
                            using (StreamReader streamReader = new StreamReader(input))
                            {
                                return JsonConvert.DeserializeObject<List<SuggestedValueData>>(streamReader.ReadToEnd());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                }
            }
            catch (Exception value)
            {
                Console.WriteLine(value);
            }
            return new List<SuggestedValueData>();
        }

        private List<SuggestedValueData> ReadJsonFromFile(string _fileName)
        {
            string text = _fileName + ".json";
            // The path is joined with backslashes relative to the current directory, not the
            // executable's location.
            string path = Directory.GetCurrentDirectory() + "\\Resources\\SuggestedValues\\" + text;
            try
            {
                using (StreamReader streamReader = new StreamReader(path))
                {
                    return JsonConvert.DeserializeObject<List<SuggestedValueData>>(streamReader.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return new List<SuggestedValueData>();
        }
    }
}
