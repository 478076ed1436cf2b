/*
 * Exposes a Models.Environment and its type string, filled by LoadFromServer. The parameter's type
 * is spelled out in full because both namespaces declare an Environment.
 */
using System;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.Services
{
    public interface IEnvironmentService
    {
        string EnvironmentType { get; }

        string UserAgent { get; set; }

        bool IsDevelopment { get; }

        Models.Environment Environment { get; }

        void LoadFromServer(ZendaDex.Core.AIMSiRestClient.RestResponseModels.Environment enviroment);
    }
}
