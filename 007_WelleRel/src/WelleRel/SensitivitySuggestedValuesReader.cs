using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using WelleRel;

namespace WelleRel
{
    public class SensitivitySuggestedValuesReader
    {
        public enum SuggestedValueType
        {
            CoarseSensitivity,
            ActivationThreshold,
            DeactivationThreshold
        }

        public class SuggestedValueData
        {
            public string Controller;
            public float SensorSize;
            public float SensorThickness;
            public float SuggestedValue;
        }

        public List<SuggestedValueData> LoadedValues;

        public SensitivitySuggestedValuesReader(SuggestedValueType _valueType)
        {
            var fileName = "SuggestedValues_" + _valueType;
            LoadedValues = ReadJsonFromResources(fileName);
        }

        public SensitivitySuggestedValuesReader(string _FileName)
        {
            LoadedValues = ReadJsonFromFile(_FileName);
        }

        public string GetSuggestedValuesTable(Controller _controller)
        {
            var currentDevice = GetLoadedValuesForController(_controller);

            List<float> AllXShieldSizes = new List<float>();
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
                if (!AllXShieldSizes.Contains(entry.SensorThickness))
                {
                    // Add the new support value to the list
                    AllXShieldSizes.Add(entry.SensorThickness);
                    X++;
                }

                if (!AllYShieldSizes.Contains(entry.SensorSize))
                {
                    // Add the new support value to the list
                    AllYShieldSizes.Add(entry.SensorSize);
                    Y++;
                }
            }

            AllXShieldSizes.Sort();
            AllYShieldSizes.Sort();

            // Finally iterate through our dynamically generated arrays appending the
            // suggested values to the right spot in the table, consider the X and Y
            // column as the Rows, and Support Size as the Columns
            List<string> TableList = new List<string>();

            // Select the top row of the table
            string Row = " ---\t";

            for (int j = 0; j < AllYShieldSizes.Count; j++)
            {
                Row += AllYShieldSizes[j] + "\"\t";
            }

            TableList.Add(Row);

            for (int x = 0; x < AllXShieldSizes.Count; x++)
            {
                string value = AllXShieldSizes[x] + "mm\t";

                for (int y = 0; y < AllYShieldSizes.Count; y++)
                {
                    var output = GetSuggestedValueForController(AllXShieldSizes[x], AllYShieldSizes[y], _controller).ToString();
                    if (output == "-1")
                    {
                        output = "N/A";
                    }

                    value += output + "\t";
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

        public float GetSuggestedValueForController(float _SensorThickness, float _SensorSize, Controller _Controller)
        {
            var currentDevice = GetLoadedValuesForController(_Controller);

            foreach (var entry in currentDevice)
            {
                if (entry.SensorThickness == _SensorThickness)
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

            if (secondPart.EndsWith("-"))
            {
                secondPart = secondPart.Remove(secondPart.Length - 1, 1);
            }

            // As these values don't change based on the in-factor mode of the controller,
            // always just present rows for the "-U" mode of each controller
            if (secondPart.Contains("-S-"))
            {
                secondPart = secondPart.Replace("-S-", "-U-");
            }

            var retList = new List<SuggestedValueData>();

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

            return new List<SuggestedValueData>();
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

            return new List<SuggestedValueData>();
        }
    }
}
