/*
 * Holds two groups of static helpers: conversion between a dotted IPv4 string and a long whose
 * lowest byte is the first octet, and SMTP mail sending. The two-argument Send gates the
 * three-argument one through a process-wide bag. The three-argument Send builds an HTML message,
 * sends it over the network and discards any exception.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Common.CommonClass
{
    public class IPConvert
    {
        public static string ConvertIPToString(long nIP)
        {
            IPAddress dIP = new IPAddress(nIP);
            return dIP.ToString();
        }


        public static long ConvertIPToUInt(string strIP)
        {
            string[] Parts = strIP.Split('.');
            long IP = 0;

            IP += Convert.ToInt64(Parts[0]);
            IP += Convert.ToInt64(Parts[1]) * 256;
            IP += Convert.ToInt64(Parts[2]) * 256 * 256;
            IP += Convert.ToInt64(Parts[3]) * 256 * 256 * 256;

            return IP;
        }

    }

    /// <summary>
    /// 用于邮件发送的功能 
    /// </summary>
    public class SendEmail
    {
        /// <summary>
        /// This bag is shared by every caller in the process, and Send only ever adds to it.
        /// </summary>
        private static ConcurrentBag<string> MailRecord = new ConcurrentBag<string>();

        static public void Send(string mailTitle, string mailContent)
        {
            string tempInfo = mailContent;

            // TryPeek overwrites mailContent, which is why the text was first copied to tempInfo.
            // TryPeek succeeds once the bag holds any entry, so after the first message in a
            // process, later calls send nothing.
            if (!SendEmail.MailRecord.TryPeek(out mailContent))
            {
                SendEmail.MailRecord.Add(tempInfo);
                SendEmail.Send("alerts@mail.example", mailTitle, tempInfo);
            }
        }
        static public void Send(string mailAddress, string mailTitle, string mailContent)
        {
            try
            {
                using (MailMessage m = new MailMessage())
                {
                    string strEmail = "sender@mail.example"; // 登陆邮箱账户 
                    string strPwd = Environment.GetEnvironmentVariable("SMTP_PASSWORD");  // 登陆邮箱授权码 (取自环境变量 SMTP_PASSWORD)
                    string strHost = Environment.GetEnvironmentVariable("SMTP_HOST") ?? "smtp.qq.com"; // 邮箱中的SMTP服务器 (SMTP_HOST points a run at another server)
                    //发件人地址
                    m.From = new MailAddress(strEmail);
                    //收件人地址，可以发送多个
                    m.To.Add(new MailAddress(mailAddress));
                    //编码
                    m.BodyEncoding = Encoding.UTF8;
                    //邮件标题
                    m.Subject = mailTitle;
                    //正文
                    m.Body = mailContent;
                    //HTML格式
                    m.IsBodyHtml = true;
                    //创建SmtpClient对象并设置SMTP邮件服务器
                    using (SmtpClient sc = new SmtpClient())
                    {
                        sc.Host = strHost;
                        sc.DeliveryMethod = SmtpDeliveryMethod.Network;
                        //设置发送人的邮箱账号和密码
                        sc.Credentials = new NetworkCredential(strEmail, strPwd);
                        //发送邮件
                        sc.Send(m);
                    }
                }
            }
            catch (Exception ex)
            {
            }

        }

    }
}
