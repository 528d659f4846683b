/*
 * Holds the fixed sender mailbox for user-registration mail and a support footer. In this footer
 * the PC program link comes before the support site and Telegram bot, unlike the request-system
 * footers, and it is read once at static initialization.
 */
using MimeKit;
using System;

namespace cybetix.mail.func
{
    public class clientUser
    {

        private static MimeKit.MailboxAddress globalSender = new MimeKit.MailboxAddress("Система регистрации пользователей", "appsupport@company.example");


        public static string globalSignVPN = $"{Environment.NewLine}{Environment.NewLine}----------------------------------------{Environment.NewLine}Это письмо пришло к вам от нашего почтового робота. Отвечать на него не нужно. {Environment.NewLine}----------------------------------------{Environment.NewLine}{Environment.NewLine}Программа для ПК: {cybetix.programs.func.globalConst.currentUpdaterDownloadLink}{Environment.NewLine}{Environment.NewLine}Техподдержка{Environment.NewLine}Сайт: https://company-global.example{Environment.NewLine}Telegram Bot: https://t.me/company_helpdesk_bot{Environment.NewLine}";



    }
}
