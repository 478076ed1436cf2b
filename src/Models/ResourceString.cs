/*
 * Pairs an Orignal string with its Transposed counterpart as public serializable fields.
 */
using ZendaDex.Core.Helpers;
using System;

namespace ZendaDex.Core.Models
{
    [Serializable]
    public class ResourceString
    {
        public string Orignal;
        public string Transposed;
    }
}
