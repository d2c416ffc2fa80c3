/*
 * Pooled money-reward effect. WakeUp moves it to a point, restarts each collected particle system
 * and shows the amount through a TimesAni, whose completion callback returns this object to its
 * pool.
 */
using game.ani;
using UnityEngine;
using utils;

namespace game.ui
{
    public class TimesMoneyAni
    {
        public game.model.TimesMoneyAniPool pool;
        public bool inPool;

        TimesAni timesAni;
        GameObject ani;
        private ParticleSystem[] particles;

        public TimesMoneyAni(GameObject aniT, GameObject ani1, GameObject ani2)
        {
            ani = aniT;
            timesAni = new TimesAni(ani1, ani2, AniDone);
            // Collected once, at construction; systems under objects inactive at that moment are
            // not found.
            particles = ani.GetComponentsInChildren<ParticleSystem>();
        }

        public void Sleep()
        {
        }

        public void WakeUp(Value money, Vector2 pos)
        {
            // Keeps the current z.
            this.ani.transform.position = new Vector3(pos.x, pos.y ,this.ani.transform.position.z);
            foreach (var particle in this.particles)
            {
                particle.gameObject.SetActive(true);
                particle.Play();
            }
            timesAni.SetPos(pos);
            timesAni.Show(money.ValueString);
        }

        private void AniDone()
        {
            pool.Push(this);
        }
    }
}
