/*
 * Supplies the footer for mailing-list mails: the no-reply robot notice, then the mailing system's
 * site, Telegram bot and PC program link. The link is read once, when this static field is
 * initialized.
 */
using System;

namespace cybetix.mail.func
{
    public class mailListStr
    {
        public static string globalSign = $"{Environment.NewLine}{Environment.NewLine}----------------------------------------{Environment.NewLine}Это письмо пришло к вам от нашего почтового робота. Отвечать на него не нужно. {Environment.NewLine}----------------------------------------{Environment.NewLine}{Environment.NewLine}Система почтовой рассылки.{Environment.NewLine}Сайт: https://company-global.example{Environment.NewLine}Telegram Bot: https://t.me/company_helpdesk_bot{Environment.NewLine}Программа для ПК: {cybetix.programs.func.globalConst.currentUpdaterDownloadLink}{Environment.NewLine}{Environment.NewLine}";
    }
}
