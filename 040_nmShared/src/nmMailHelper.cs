/*
 * Sends one mail over SMTP to a single recipient, with an optional file attached as binary data.
 */
using System;
using System.Net;
using System.Net.Mail;

namespace nmShared
{
  public class nmMailHelper
  {
    public static void SendMail(string smtpServer, string from, string password, string mailto, bool bUseSSL, int iServerPort, string caption, string message, string attachFile)
    {
      try
      {
        MailMessage mailMessage = new MailMessage();
        mailMessage.From = new MailAddress(from);
        mailMessage.To.Add(new MailAddress(mailto));
        mailMessage.Subject = caption;
        mailMessage.Body = message;
        if (!string.IsNullOrEmpty(attachFile))
          mailMessage.Attachments.Add(new System.Net.Mail.Attachment(attachFile, "application/octet-stream"));
        SmtpClient smtpClient = new SmtpClient(smtpServer, iServerPort);
        smtpClient.EnableSsl = bUseSSL;
        // The login name is the part of the sender address before '@'. The send times out after
        // 5000 ms.
        smtpClient.Credentials = (ICredentialsByHost) new NetworkCredential(from.Split('@')[0], password);
        smtpClient.Timeout = 5000;
        smtpClient.Send(mailMessage);
        mailMessage.Dispose();
      }
      catch (Exception ex)
      {
        // Every failure is rethrown as a plain Exception carrying only the prefixed original
        // message.
        throw new Exception("Mail.Send: " + ex.Message);
      }
    }
  }
}
