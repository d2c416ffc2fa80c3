/*
 * Event dispatcher component whose public End method raises the END event, which
 * AniEventAutoDispose listens for.
 */
using framework.utils;

namespace component
{
    public class AniEventBehaviour : MonoEventDispatcher
    {
        public const string END = "END";
        public void End()
        {
            DispatchEvent(END);
        }
    }
}
