/*
 * Holds one fixed plain-text footer: blank lines, then a notice between dashed rules saying the
 * message came from a mail robot and needs no reply.
 */
using System;

namespace cybetix.mail.func
{
    public class globalSign
    {
        public static string autoReportsystem = $"{Environment.NewLine}{Environment.NewLine}----------------------------------------{Environment.NewLine}Это письмо пришло к вам от нашего почтового робота. Отвечать на него не нужно. {Environment.NewLine}----------------------------------------{Environment.NewLine}";

    }
}
