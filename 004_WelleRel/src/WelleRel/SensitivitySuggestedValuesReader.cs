namespace WelleRel
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public class SensitivitySuggestedValuesReader
    {
        public List<SuggestedValueData> LoadedValues = null;

        public SensitivitySuggestedValuesReader(SuggestedValueType _valueType)
        {
            string fileName = "SuggestedValues_" + _valueType.ToString();
            LoadedValues = ReadJsonFromResources(fileName);
        }

        public SensitivitySuggestedValuesReader(string _FileName)
        {
            LoadedValues = ReadJsonFromFile(_FileName);
        }

        /*
         * Returns a string visually displaying the suggested values for a controller as a table, where x is sensor size and y is sensor thickness.
         * The sensor size is the edge length of the square sensor. The sensor thickness is the thickness of the glass/acrylic/plastic of a sensor.
         */
        public string GetSuggestedValuesTable(Controller _controller)
        {
            List<SuggestedValueData> listController = GetLoadedValuesForController(_controller);
            //as it pulls values from a JSON file it could be anything but to pull SenserThickness and SensorSize of a controller        
            List<float> sensorThicknessList = new List<float>();
            List<float> sensorSizeList = new List<float>();
            int numOfSensorThickness = 0;
            int numOfSensorSize = 0;
            foreach (SuggestedValueData controller in listController)
            {
                if (!sensorThicknessList.Contains(controller.SensorThickness))
                {
                    sensorThicknessList.Add(controller.SensorThickness);
                    numOfSensorThickness++;
                }
                if (!sensorSizeList.Contains(controller.SensorSize))
                {
                    sensorSizeList.Add(controller.SensorSize);
                    numOfSensorSize++;
                }
            }

            sensorThicknessList.Sort();
            sensorSizeList.Sort();

            List<string> table = new List<string>();

            string topRow = " ---\t";
            for (int s = 0; s < sensorSizeList.Count; s++)
            {
                topRow += sensorSizeList[s].ToString() + "\"\t";
            }

            table.Add(topRow);

            for (int h = 0; h < sensorThicknessList.Count; h++)
            {
                string row = sensorThicknessList[h].ToString() + "mm\t";
                for (int s = 0; s < sensorSizeList.Count; s++)
                {
                    string current = GetSuggestedValueForController(sensorThicknessList[h], sensorSizeList[s], _controller).ToString();
                    if (current == "-1")
                    {
                        current = "N/A";
                    }
                    row += current + "\t";
                }
                table.Add(row);
            }

            string returnString = "";

            foreach (string row in table)
            {
                if (numOfSensorSize < 5)
                {
                    returnString += "\t " + row + "\n\n";
                }
                else
                {
                    returnString += row + "\n";
                }
            }

            return returnString;
        }

        /*
         * Returns suggested value of a controller using a sensor thickness and a sensor size to pull the data from a JSON file
         */
        public float GetSuggestedValueForController(float _SensorThickness, float _SensorSize, Controller _Controller)
        {
            List<SuggestedValueData> listContollerValues = GetLoadedValuesForController(_Controller);

            foreach (SuggestedValueData controller in listContollerValues)
            {
                if (controller.SensorThickness == _SensorThickness && controller.SensorSize == _SensorSize)
                {
                    return controller.SuggestedValue;
                }
            }

            return -1;
        }

        /*
         * Returns all the entries in a JSON file which correspond to the controller passed through as a list
         */
        public List<SuggestedValueData> GetLoadedValuesForController(Controller _Controller)
        {
            String deviceName = _Controller.GetSelectedDevice().Split(' ')[0];
            deviceName = deviceName.Remove(deviceName.Length - 2, 2);

            if (deviceName.EndsWith("-"))
            {
                deviceName = deviceName.Remove(deviceName.Length - 1, 1);
            }

            if (deviceName.Contains("-S-"))
            {
                deviceName = deviceName.Replace("-S-", "-U-");
            }

            List<SuggestedValueData> listContollerValues = new List<SuggestedValueData>();

            foreach (SuggestedValueData controller in LoadedValues)
            {
                if (controller.Controller == deviceName)
                {
                    listContollerValues.Add(controller);
                }
            }

            return listContollerValues;
        }

        /*
         * Returns all the values in the loaded JSON file
         */
        public List<SuggestedValueData> GetLoadedValues()
        {
            return LoadedValues;
        }

        /*
         * Class to represent the format of a json element with a controller name, sensor size, sensor thickness and its suggested value
         */
        public class SuggestedValueData
        {
            public string Controller;
            public float SensorSize;
            public float SensorThickness;
            public float SuggestedValue;

            public SuggestedValueData() { }
        }

        /*
         * 3 types correspond to 3 types of JSON files and are also used in the GUI to display different JSON files
         */
        public enum SuggestedValueType
        {
            CoarseSensitivity,
            ActivationThreshold,
            DeactivationThreshold
        }

        /*
         * Function to read the appropriate JSON file from the resources folder and returns a list of SuggestedValueData
         */
        private List<SuggestedValueData> ReadJsonFromResources(String _fileName)
        {
            Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            string resourceID = null;

            //locate the resource by name in the manifest
            var filename = _fileName + ".json";
            try
            {
                if (thisExe.GetManifestResourceNames().Single(str => str.EndsWith(filename)) != null)
                {
                    resourceID = thisExe.GetManifestResourceNames().Single(str => str.EndsWith(filename));
                    try
                    {
                        using (System.IO.Stream file = thisExe.GetManifestResourceStream(resourceID))
                        {
                            using (System.IO.StreamReader reader = new System.IO.StreamReader(file))
                            {
                                return JsonConvert.DeserializeObject<List<SuggestedValueData>>(reader.ReadToEnd());
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine(e.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e); //invalid
            }
            return new List<SuggestedValueData>();
        }

        /*
         * //This function is writen as an alternative if the JSON content is meant to be read
         * from a file rather then the embended resources that are part of the compiled exe file.
         */
        private List<SuggestedValueData> ReadJsonFromFile(String _fileName)
        {
            string filename = _fileName + ".json";
            string localFile = System.IO.Directory.GetCurrentDirectory() + "\\Resources\\SuggestedValues\\" + filename;

            try
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(localFile))
                {
                    return JsonConvert.DeserializeObject<List<SuggestedValueData>>(reader.ReadToEnd());
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
            }
            return new List<SuggestedValueData>();
        }
    }
}
