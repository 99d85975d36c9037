using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the address, subject and body of a mail to open in the mail app.
    /// </summary>
    public class MailToSignal : Signal<MailToOptions>
    {
    }
}
