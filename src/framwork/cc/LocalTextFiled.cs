/*
 * Fills a UI Text from a key: RefreshKey passes baseKey to C.GetLocalTxt and formats the returned
 * string with the stored arguments. The component registers with C while enabled and unregisters
 * when disabled. SetText replaces both the key and the arguments, then refreshes.
 */
using framwork.cc;
using UnityEngine;
using UnityEngine.UI;

namespace framwork.cc
{
    public class LocalTextFiled: MonoBehaviour
    {
        private object[] formats = new object[0];
        public string baseKey;
        private string currKey;

        private Text txt;

        /// <summary>
        /// Looks the Text component up on first use and caches it.
        /// </summary>
        public  Text Txt
        {
            get {
                if (txt == null)
                {
                    txt = gameObject.GetComponent<Text>();
                }
                return txt;
            }
        }
        
        void Awake()
        {
        }

        void OnEnable()
        {
            C.Bind(this);
            RefreshKey();
        }

        void OnDisable()
        {
            C.Unbind(this);
        }

        public void SetText(string s, params object[] args)
        {
            this.formats = args;
            baseKey = s;

            RefreshKey();
        }

        public void RefreshKey()
        {
            // With no key set, the Text is left unchanged.
            if(baseKey == null)
            {
                return;
            }
            currKey = C.GetLocalTxt(baseKey);
            RefreshTxt();
        }

        private void RefreshTxt()
        {
            // currKey is the format string: with "{0}/{1}" and arguments 3 and 5 the Text shows
            // "3/5". Placeholders without matching arguments make string.Format throw
            // FormatException.
            Txt.text = string.Format(currKey, formats);
        }
    }
}
