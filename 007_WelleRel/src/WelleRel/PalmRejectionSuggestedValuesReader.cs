using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using WelleRel;

namespace WelleRel
{
    public class PalmRejectionSuggestedValuesReader
    {
        public enum SuggestedValueType
        {
            PalmRejection
        }

        public class SuggestedValueData
        {
            public string Controller;
            public float SensorSize;
            public string Sensitivity;
            public float SuggestedValue;
        }

        public List<SuggestedValueData> LoadedValues;

        public PalmRejectionSuggestedValuesReader(SuggestedValueType _valueType)
        {
            var fileName = "SuggestedValues_" + _valueType;
            LoadedValues = ReadJsonFromResources(fileName);
        }

        public PalmRejectionSuggestedValuesReader(string _FileName)
        {
            LoadedValues = ReadJsonFromFile(_FileName);
        }

        public string GetSuggestedValuesTable(Controller _controller)
        {
            var currentDevice = GetLoadedValuesForController(_controller);

            List<string> AllXShieldSizes = new List<string>();
            List<float> AllYShieldSizes = new List<float>();

            var X = 0;
            var Y = 0;

            // We don't know what size the base matrix will be, so we dynamically adjust
            // the data we are displaying.  Iterate through the valid suggested values for
            // this controller
            foreach (var entry in currentDevice)
            {
                // Only add this value to our singular list if we haven't
                // already encountered it in our main list
                if (!AllXShieldSizes.Contains(entry.Sensitivity))
                {
                    // Add the new support value to the list
                    AllXShieldSizes.Add(entry.Sensitivity);
                    X++;
                }

                if (!AllYShieldSizes.Contains(entry.SensorSize))
                {
                    // Add the new support value to the list
                    AllYShieldSizes.Add(entry.SensorSize);
                    Y++;
                }
            }

            AllYShieldSizes.Sort();

            // Finally iterate through our dynamically generated arrays appending the
            // suggested values to the right spot in the table, consider the X and Y
            // column as the Rows, and Support Size as the Columns
            List<string> TableList = new List<string>();

            // Select the top row of the table
            string Row = " ---  \t  ";

            for (int j = 0; j < AllYShieldSizes.Count; j++)
            {
                Row += AllYShieldSizes[j] + "\"\t  ";
            }

            TableList.Add(Row);

            for (int x = 0; x < AllXShieldSizes.Count; x++)
            {
                string value = AllXShieldSizes[x] + "\t  ";

                for (int y = 0; y < AllYShieldSizes.Count; y++)
                {
                    var output = GetSuggestedValueForController(AllXShieldSizes[x], AllYShieldSizes[y], _controller).ToString();
                    if (output == "-1")
                    {
                        output = "N/A";
                    }
                    else if (output == "0")
                    {
                        output = "OFF";
                    }

                    value += output + "\t  ";
                }

                TableList.Add(value);
            }

            var TableValueString = string.Empty;

            foreach (var s in TableList)
            {
                if (Y < 5)
                {
                    TableValueString += "\t " + s + "\n\n";
                }
                else
                {
                    TableValueString += s + "\n";
                }
            }

            return TableValueString;
        }

        public float GetSuggestedValueForController(string _Sensitivity, float _SensorSize, Controller _Controller)
        {
            var currentDevice = GetLoadedValuesForController(_Controller);

            foreach (var entry in currentDevice)
            {
                if (entry.Sensitivity == _Sensitivity)
                {
                    if (entry.SensorSize == _SensorSize)
                    {
                        return entry.SuggestedValue;
                    }
                }
            }

            return -1; // Return -1 on error, as 0 is a valid value
        }

        public List<SuggestedValueData> GetLoadedValuesForController(Controller _Controller)
        {
            var firstWord = _Controller.GetSelectedDevice().Split(' ')[0];
            var secondPart = firstWord.Remove(firstWord.Length - 2, 2);

            var retList = new List<SuggestedValueData>();

            if (LoadedValues == null)
            {
                return retList;
            }

            // Find the left over string blocks that match the loaded device controller string
            foreach (var value in LoadedValues)
            {
                if (value.Controller == secondPart)
                {
                    retList.Add(value);
                }
            }

            return retList;
        }

        public List<SuggestedValueData> GetLoadedValues()
        {
            return LoadedValues;
        }

        private List<SuggestedValueData> ReadJsonFromResources(string _fileName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            string resourcePath = null;
            var fileName = _fileName + ".json";

            try
            {
                if (assembly.GetManifestResourceNames().Single(str => str.EndsWith(fileName)) != null)
                {
                    resourcePath = assembly.GetManifestResourceNames().Single(str => str.EndsWith(fileName));
                    try
                    {
                        using (var stream = assembly.GetManifestResourceStream(resourcePath))
                        using (var reader = new StreamReader(stream))
                        {
                            // Deserialize and return the populated list of SuggestedValueData objects
                            return JsonConvert.DeserializeObject<List<SuggestedValueData>>(reader.ReadToEnd());
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return null;
        }

        private List<SuggestedValueData> ReadJsonFromFile(string _fileName)
        {
            var fileName = _fileName + ".json";
            var fileString = Directory.GetCurrentDirectory() + @"\Resources\SuggestedValues\" + fileName;

            try
            {
                using (var reader = new StreamReader(fileString))
                {
                    // Deserialize and return the populated list of SuggestedValueData objects
                    return JsonConvert.DeserializeObject<List<SuggestedValueData>>(reader.ReadToEnd());
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            return null;
        }
    }
}
