using UnityEngine;

namespace framwork.cc
{
    static partial class C
    {
        /// <summary>
        /// The languages in the order of the settings tab, each with the system languages that
        /// choose it.
        /// </summary>
        public static CItem[] list
        {
            get
            {
                return _list ?? (_list = new CItem[]
                {
                    new CItem { type = CHS, name = "简体中文", list = new[] { SystemLanguage.ChineseSimplified, SystemLanguage.Chinese } },
                    new CItem { type = CHT, name = "繁體中文", list = new[] { SystemLanguage.ChineseTraditional } },
                    new CItem { type = EN, name = "English", list = new[] { SystemLanguage.English } },
                });
            }
        }
    }
}
