// Stand-in for DLToolkit.Forms.Controls.FlowListView (not served here). The app only calls Init,
// which in the real library keeps the control's assembly from being linked away; no page of this
// app shows a flow list, so there is nothing else to stand in for.
namespace DLToolkit.Forms.Controls
{
    public class FlowListView
    {
        public static void Init()
        {
        }
    }
}
