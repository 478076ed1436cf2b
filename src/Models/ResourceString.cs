using ZendaDex.Core.Enum;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Resources;
using System;

namespace ZendaDex.Core.Models
{
    /// <summary>
    /// Pairs a source string with its replacement text.
    /// </summary>
    [Serializable]
    public class ResourceString
    {
        public string Orignal;
        public string Transposed;
    }
}
