/*
 * Plain data holder with a type, a name and an array of SystemLanguage values.
 */
using UnityEngine;

namespace framwork.cc
{
    internal class CItem
    {
        public string type;
        public string name;
        public SystemLanguage[] list;
    }
}
