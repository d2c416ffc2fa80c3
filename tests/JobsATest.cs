using managers;
using Xunit;
using Xunit.Abstractions;
using UnityEngine;

namespace tests
{
    public class JobsAExplore
    {
        readonly ITestOutputHelper o;
        public JobsAExplore(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Explore()
        {
            var data = Harness.StartPlayed();
            o.WriteLine(Harness.Run("click buyG/buy1Btn", "drag factory/box0/face sea/road"));
            var m = Proxies.player.money.ToString(); Proxies.player.AddEventListener("更新票子", e => { var l = Proxies.player.vo.shipList; var tw = (System.Collections.IList)typeof(DG.Tweening.DOTween).GetField("tweens", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Static).GetValue(null); var hs = new System.Collections.Generic.HashSet<object>(); int dup=0; foreach (var x in tw) if (!hs.Add(x)) dup++; o.WriteLine(System.Environment.StackTrace + "tweens " + tw.Count + " dup " + dup + " " + l.Count + " " + (l.Count > 1 && ReferenceEquals(l[0], l[1])) + " seats" + Proxies.player.GetRunningSeats() + " run" + Proxies.player.GetRunningShipNum() + " full" + Proxies.data.varData.fullPlus + " m" + Proxies.player.money); });
            for (int i = 0; i < 15 * 30; i++) { Harness.Wait(1 / 30f); var n = Proxies.player.money.ToString(); if (n != m) o.WriteLine(Time.time + " " + n); m = n; }
        }
    }
}
