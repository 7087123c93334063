namespace AlmeRia.App.Navigation
{
    /// <summary>
    /// Interfaz para forms que soportan refresco cuando son revisitados via navegación.
    /// </summary>
    public interface IFormRefreshCallback
    {
        /// <summary>
        /// Called when the user navigates back to a form already shown, so it reloads its data.
        /// </summary>
        void RefreshForm();
    }
}
