/*
 * Plays the seat-opening effect on a newly opened slot. The constructor spawns the prefab as the
 * slot's first child, matching the slot's scale and position. The slot's bg image, hidden
 * beforehand, is shown again when the effect's DelaySuicide callback fires.
 */
using System;
using framework;
using framework.gui;
using UnityEngine;

namespace game.ui.panels
{
    public class AddSeatsAni
    {
        private ShipFactoryBox openBox;

        public AddSeatsAni(ShipFactoryBox openBox)
        {
            this.openBox = openBox;
            GameObject gameObject =
                UnityEngine.Object.Instantiate(Resources.Load("Prefab/ani/openSeatAni") as GameObject,
                    this.openBox.transform);
            gameObject.transform.SetAsFirstSibling();
            gameObject.transform.localScale = this.openBox.rect.localScale;
            gameObject.transform.position = this.openBox.transform.position;

            gameObject.GetComponent<component.DelaySuicide>().sucideCall = this.AniSucideCall;
        }

        private void AniSucideCall()
        {
            this.openBox.img.gameObject.SetActive(true);
        }
    }
}
