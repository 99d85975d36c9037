/*
 * Opens the device's mail client through a mailto link built from MailToOptions; the subject and
 * body are URL-escaped, while the address is inserted unchanged.
 */
using UnityEngine;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Параметры для отправки письма
    /// </summary>
    public class MailToOptions
    {
        public string Email { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    /// <summary>
    /// Отправка письма с заполненными полями email, subject, body.
    /// </summary>
    public class MailToCommand : ICommand<MailToOptions>
    {
        public void Execute(MailToOptions options)
        {
            SendEmail(options.Email, options.Subject, options.Body);
        }

        private void SendEmail(string email, string subject, string body)
        {

            Application.OpenURL("mailto:" + email + "?subject=" + EscapeURL(subject) + "&body=" + EscapeURL(body));
        }

        private string EscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }
    }
}
