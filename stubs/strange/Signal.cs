// Replacement for StrangeIoC's signal extension: own code written from the game's calls.
// Commands import strange.extensions.signal.impl but send no signals, so this holds only the plain signal.
using System;

namespace strange.extensions.signal.impl
{
    public class Signal
    {
        event Action listeners;
        public void AddListener(Action callback) { listeners += callback; }
        public void RemoveListener(Action callback) { listeners -= callback; }
        public void Dispatch() { if (listeners != null) listeners(); }
    }
}
