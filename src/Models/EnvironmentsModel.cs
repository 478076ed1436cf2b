/*
 * Keeps the list of known environments, loaded once from the Environments.json resource through
 * JsonHelper, and looks one up by name.
 */
using System;
using System.Collections.Generic;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Helpers;

namespace ZendaDex.Core.Models
{
    [Serializable]
    public class EnvironmentsModel
    {
        private static EnvironmentsModel _EnvironmentsModel = null;

        #region Public Properties
        public List<Environment> Environments { get; set; }

        #endregion
        #region Public Methods

        /// <summary>
        /// Compares names without regard to case by upper-casing both sides, and returns the first
        /// match. With a null or empty list, or with no match, it returns a new blank Environment
        /// instead of null.
        /// </summary>
        public Environment GetEnvironment(string environmentEnum)
        {
            Environment environment = new Environment();

            if (Environments != null && Environments.Count > 0)
            {
                foreach (Environment row in Environments)
                {
                    if (row.EnvironmentName.ToUpper() != environmentEnum.ToUpper())
                    {
                        continue;
                    }

                    environment = row;
                    break;
                }
            }

            return environment;
        }

        #endregion

        #region Constructor
        public static EnvironmentsModel Instance()
        {            
            // The load runs only when nothing is cached yet, so later calls reuse the same model,
            // and a null load result is loaded again on the next call.
            if (_EnvironmentsModel == null)
            {
                _EnvironmentsModel = JsonHelper.LoadResourcesFromAssembly<EnvironmentsModel>("Environments.json");
            }
            System.Console.WriteLine(_EnvironmentsModel);

            return _EnvironmentsModel;
        }
        #endregion
    }
}
