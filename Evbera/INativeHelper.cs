namespace Evbera
{
    /// <summary>
    /// Funzioni del telefono che le pagine chiedono alla piattaforma (DependencyService)
    /// </summary>
    public interface INativeHelper
    {
        void AnswerPhoneCall();
        void NascondiTastiera();
        void StartServiceInterpreti();
    }
}
