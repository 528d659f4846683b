/*
 * Thin wrappers around the Telegram.Bot client that send text, a document or a photo to one chat
 * with a reply keyboard, or text with an inline keyboard. Each passes the long chat id, which
 * converts implicitly to ChatId, and ParseMode.None, so any markup characters in the text reach
 * the user as typed.
 */
using System;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Telegram.Bot;
using System.Threading;
using Telegram.Bot.Types.ReplyMarkups;
using Telegram.Bot.Types.Enums;
using Telegram.Bot.Types;

namespace telegramLib.func
{
    public class msgSend
    {        
        public static async Task txt(ITelegramBotClient botClient, CancellationToken cancellationToken, ReplyKeyboardMarkup incKB, string incTextToSend, long incChatId)
        {
            await botClient.SendMessage(
                        chatId: incChatId,
                        text: incTextToSend,
                        parseMode: ParseMode.None,
                        replyMarkup: incKB,
                        cancellationToken: cancellationToken);

        }

        /// <summary>
        /// Takes no cancellation token, so the caller cannot cancel this send.
        /// </summary>
        public static async Task txtInlineKeyBoard(ITelegramBotClient botClient, InlineKeyboardMarkup incKB, string incTextToSend, long incChatId)
        {
            await botClient.SendMessage(
                        chatId: incChatId,
                        text: incTextToSend,
                        parseMode: ParseMode.None,
                        replyMarkup: incKB);

        }

        /// <summary>
        /// No caption is passed, so the parse mode has no text to apply to. The keyboard is shown
        /// under the document.
        /// </summary>
        public static async Task doc(ITelegramBotClient botClient, CancellationToken cancellationToken, ReplyKeyboardMarkup incKB, InputFile inDoc, long incChatId)
        {
            await botClient.SendDocument(
                        chatId: incChatId,
                        inDoc,
                        parseMode: ParseMode.None,
                        replyMarkup: incKB,
                        cancellationToken: cancellationToken);

        }

        /// <summary>
        /// Sending through SendPhoto makes Telegram show the image as a photo rather than as a file
        /// attachment.
        /// </summary>
        public static async Task photo(ITelegramBotClient botClient, CancellationToken cancellationToken, ReplyKeyboardMarkup incKB, InputFile inDoc, long incChatId)
        {
            await botClient.SendPhoto(
                        chatId: incChatId,
                        inDoc,
                        parseMode: ParseMode.None,
                        replyMarkup: incKB,
                        cancellationToken: cancellationToken);

        }

    }
}
