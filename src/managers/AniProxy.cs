/*
 * Hands each merge animation request for a factory box to the one MergeAniPool this proxy owns.
 */
using game.model;
using game.ui;
using UnityEngine;

namespace managers
{
    public class AniProxy
    {
        MergeAniPool mergePool = new MergeAniPool();

        public void ShowMergeAni(ShipFactoryBox box)
        {
            mergePool.Pop(box);
        }
    }
}
