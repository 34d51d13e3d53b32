// Stand-in for the WindowsInput library's InputSimulator (written from its callers): it sends key
// strokes to Windows; there is no Windows desktop here, so it does nothing.
namespace WindowsInput
{
    public enum VirtualKeyCode { LWIN, VK_D }

    public static class InputSimulator
    {
        public static void SimulateModifiedKeyStroke(VirtualKeyCode modifierKeyCode, VirtualKeyCode keyCode) { }
    }
}
