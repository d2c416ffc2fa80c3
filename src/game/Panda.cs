using UnityEngine;

namespace game
{
    /// <summary>
    /// On Main's first child: its object's name and its tips are the save file's password and salt
    /// (the salt needs at least eight bytes).
    /// </summary>
    public class Panda : MonoBehaviour
    {
        public string tips;
    }
}
