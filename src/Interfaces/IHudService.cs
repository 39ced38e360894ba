namespace IxleTro.Interfaces
{
    /// <summary>
    /// The platform's progress HUD and toasts; each platform registers its own in DependencyService.
    /// </summary>
    public interface IHudService
    {
        void Show(string status, MaskType maskType, int progress = -1);
        void ShowToast(string status, MaskType maskType, bool centered, int timeoutMs);
        void Dismiss();
    }

    public enum MaskType
    {
        Black
    }
}
