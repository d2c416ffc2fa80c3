/*
 * Sets up the game on wake: Core first, then Proxies with the first child's Panda name and tips,
 * then the Canvas wrapper.
 */
using UnityEngine;
using framework;
using managers;

public class Main : MonoBehaviour
{
    void Awake()
    {
        Core.Init();

        Transform tpanda = transform.GetChild(0);
        game.Panda fp = tpanda.GetComponent<game.Panda>();
        Proxies.Init(fp.name, fp.tips);
        new game.GameCanvas(GameObject.Find("Canvas"));
    }

}
