/*
 * Provides two static helpers that both swallow their own exceptions: one sends an HTML email to a
 * fixed recipient over SMTP, and one appends a timestamped, banner-framed text entry to a log file
 * and returns that entry.
 */
using System;
using System.Text;

namespace EagleEyeHelp
{
    public class EagleEyeHelpClass
    {
        /// <summary>
        /// Forwards the title and content to Send with a hard-coded recipient address.
        /// </summary>
        public static void SendEMail(string mailTitle, string mailContent)
        {
            //发送邮件到我的邮箱里
            Send("recipient@mail.example", mailTitle,mailContent);
        }

        private static void Send(string mailAddress, string mailTitle, string mailContent)
        {
            // Any exception from building or sending the message is caught and dropped, so callers
            // get no indication that delivery failed.
            try
            {
                //创建发送信息类对象  
                using (System.Net.Mail.MailMessage Msg = new System.Net.Mail.MailMessage())
                {
                    //发送人的电子邮箱  
                    string sendMailAddress = "sender@mail.example";
                    //密码 (取自环境变量 SMTP_PASSWORD)  
                    string sendPassword = Environment.GetEnvironmentVariable("SMTP_PASSWORD");
                    //邮箱服务器地址  
                    string host = Environment.GetEnvironmentVariable("SMTP_HOST") ?? "smtp.qq.com";
                    //发送人的电子邮箱 (也可以另外设置昵称)  
                    Msg.From = new System.Net.Mail.MailAddress(sendMailAddress);
                    //收件人的电子邮箱   
                    Msg.To.Add(new System.Net.Mail.MailAddress(mailAddress));
                    //邮件内容编码   
                    Msg.BodyEncoding = System.Text.Encoding.UTF8;
                    //邮件标题  
                    Msg.Subject = mailTitle;
                    //邮件内容   
                    Msg.Body = mailContent;
                    // The body is flagged as HTML, so mail clients will render mailContent as
                    // markup rather than plain text.
                    Msg.IsBodyHtml = true;//邮件体是否为Html格式   
                    //创建SMTP对象  
                    using (System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient())
                    {
                        //邮件发送服务器地址   
                        smtp.Host = host;
                        //发送邮件需要验证   
                        smtp.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                        //要登录发送邮件的邮箱地址和密码   
                        smtp.Credentials = new System.Net.NetworkCredential(sendMailAddress, sendPassword);
                        //发送邮件   
                        smtp.Send(Msg);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Appends to EagleEye.txt, resolved against the current working directory; FileMode.Append
        /// creates the file if it is missing.
        /// </summary>
        public static string WriterLog(string str)
        {
            StringBuilder entry = new StringBuilder();
            try
            {
                //创建文件
                entry.AppendLine("****************************输出文本****************************");
                // Uses local time, formatted by the current culture.
                entry.AppendLine("【出现时间】：" + DateTime.Now.ToString());
                entry.AppendLine(str);
                entry.AppendLine("***************************************************************");

                System.IO.FileStream fs = new System.IO.FileStream("EagleEye.txt", System.IO.FileMode.Append);
                System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                // WriteLine adds a newline after text that already ends with one, so consecutive
                // entries are separated by a blank line.
                sw.WriteLine(entry.ToString());
                sw.Close();
                fs.Close();
            }
            catch (Exception)
            {

            }

            // The entry text is returned even when writing the file failed.
            return entry.ToString();
        }
    }
}
