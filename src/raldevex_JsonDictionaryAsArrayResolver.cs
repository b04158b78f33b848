using Newtonsoft.Json.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
 

namespace CaltaVan
{
    /// <summary>
    /// This resolver makes Json.NET treat dictionaries as arrays, so each entry is written as a
    /// key/value pair object instead of as a JSON object keyed by ToString() of the key.
    /// </summary>
    public class raldevex_JsonDictionaryAsArrayResolver : DefaultContractResolver
    {
        protected override JsonContract CreateContract(Type objectType)
        {
            // if type is the generic interface IDictionary<,> itself
            if (objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(IDictionary<,>))
                return new JsonArrayContract(objectType);

            // if type implements non-generic interface IDictionary, for example in Hashtable, ModelStateDictionary, ViewDataDictionary etc...
            if (objectType.GetInterfaces().Any(i => i == typeof(IDictionary) || (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>))))
                return new JsonArrayContract(objectType);

            // All other types keep the default contracts.
            return base.CreateContract(objectType);
        }
    }
}
