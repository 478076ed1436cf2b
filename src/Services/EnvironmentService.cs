/*
 * Provides the active Environment settings, lazily built from the app-settings selection and the
 * DEFAULT entry. Server data can later be merged into that cached object.
 */
using System;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using Newtonsoft.Json;

namespace ZendaDex.Core.Services
{
    public class EnvironmentService : BaseService, IEnvironmentService
    {
        public EnvironmentService(IAppServices services) : base(services)
        {
        }

        Core.Models.Environment _Default;
        Core.Models.Environment _Environment;
        public Core.Models.Environment Environment 
        {
            get 
            {
                // First access loads both entries and calls Default on the selected one with the
                // DEFAULT entry. Later accesses return that same cached object.
                if (_Environment == null)
                {
                    _Default = EnvironmentsModel.Instance().GetEnvironment("DEFAULT");
                    _Environment = EnvironmentsModel.Instance().GetEnvironment(AppSettingsModel.Instance().AppSettings.Environment);
                    _Environment.Default(_Default);
                }
                return _Environment;
            }
        }
        
        string _EnvironmentType;
        public string EnvironmentType 
        {
            get 
            {
                // Whenever the backing field is empty, it is set to "Development".
                if (_EnvironmentType.IsEmpty())
                    _EnvironmentType = "Development";
                return _EnvironmentType;
            }
        }

        public string UserAgent { get; set; }

        public bool IsDevelopment
        {
            get
            {
                // The upper-casing makes the comparison case-insensitive. A null environment or
                // null name gives false.
                string env = Environment?.EnvironmentName?.ToUpper();
                return (env == "DEVELOPMENT");
            }
        }

        public void LoadFromServer(Core.AIMSiRestClient.RestResponseModels.Environment enviroment)
        {
            if (enviroment == null)
                return;

            // Reading Environment here triggers the lazy load before the server values are copied
            // onto the cached object.
            this.Environment.CopyFromNotNulls(enviroment);
        }
    }
}
