/*
 * Answers the payment bot's menu buttons. Each incoming text is compared with a fixed list of
 * command strings, and the matching branch sends one canned reply with a reply keyboard built from
 * those same strings. commands holds the button and reply texts, keyboards wraps button texts in
 * ReplyKeyboardMarkup objects, and start does the dispatch. Buttons and replies are picked by
 * array index, so command order, keyboard layouts and branches must change together.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Telegram.Bot;
using Telegram.Bot.Polling;
using Telegram.Bot.Types;
using Telegram.Bot.Types.ReplyMarkups;
using Telegram.Bot.Types.Enums;
using System.Net.Http;

using Microsoft.EntityFrameworkCore;

using pLib.func.pring;

namespace telegramLib.func.bots
{
    public class pelvoroWoWHelper
    {
        public class commands
        {
            public static string[] _default =
            {
                "/start",

                "Подписка", 
                "Заказать подписку", 
                "Подтвердить заказ на подписку",
                "Отменить заказ на подписку",

                "Игры",
                "Меню",

                "Base edition",
                "Herioc edition",
                "Epic edition\u2060",

                "Подтвердить заказ на игру",
            };

            /// <summary>
            /// Reply texts, also chosen by index in start: 0 card offer, 1 order offer, 2 order
            /// accepted, 3 greeting, 4 edition list header, 5–7 edition texts.
            /// </summary>
            public static string[] msgsToSend =
            {
                "Привет. Мы поможем тебе с оплатой WoW\n" +
                    "В данный момент для покупки доступны только тайм карты.\n" +
                    "Это 60 дней игры. Стоимость карты 3500р.\n" +
                    "Готовых к он-лайн выдаче карт: 0\n",

                "Видимо все карты разобрали.\n"+
                    "Вы можете оформить заказ на тайм карту.\n"+ 
                    "Стоимость карты остаётся прежней 3500р.\n",

                "Ваша заявка передана в обработку\n"+ 
                    "В скором времени я выйду на связь.\n",

                "Привет.\n" +
                    "Я помогу тебе с оплатой подписки или покупкой игры.\n",

                "Для покупки доступны 3 варианта\n\n",
                "Base discription\n\n",
                "Heroic Description\n\n",
                "Epic description\n\n"
            };
        }

        public class keyboards
        {
            /// <summary>
            /// Sets ResizeKeyboard on all seven shared static keyboards. One call covers every
            /// chat, and a keyboard added to _default needs its own line here.
            /// </summary>
            public static void initKB()
            {
                keyboards._default.start.ResizeKeyboard = true;
                keyboards._default.pay.ResizeKeyboard = true;
                keyboards._default.order.ResizeKeyboard = true;
                keyboards._default.orderProof.ResizeKeyboard = true;
                keyboards._default.orderCancel.ResizeKeyboard = true;
                keyboards._default.orderGame.ResizeKeyboard = true;
                keyboards._default.orderGameProof.ResizeKeyboard = true;
            }

            public class _default
            {
                /// <summary>
                /// Main menu: subscription and games.
                /// </summary>
                public static ReplyKeyboardMarkup start = new(new[]
                {
                    new KeyboardButton[] { commands._default[1], commands._default[5] },
                });

                /// <summary>
                /// Sent when timeCardOnLineCount is nonzero.
                /// </summary>
                public static ReplyKeyboardMarkup pay = new(new[]
                {
                    new KeyboardButton[] { commands._default[1] },
                    new KeyboardButton[] { commands._default[6] },
                });

                public static ReplyKeyboardMarkup orderProof = new(new[]
                {
                    new KeyboardButton[] { commands._default[3] },
                    new KeyboardButton[] { commands._default[6] },
                });

                /// <summary>
                /// Sent after confirming an order.
                /// </summary>
                public static ReplyKeyboardMarkup orderCancel = new(new[]
                {
                    new KeyboardButton[] { commands._default[4] },
                    new KeyboardButton[] { commands._default[6] },
                });

                /// <summary>
                /// Sent when timeCardOnLineCount is zero: order a subscription, or go back to the
                /// menu.
                /// </summary>
                public static ReplyKeyboardMarkup order = new(new[]
                {
                    new KeyboardButton[] { commands._default[2] },
                    new KeyboardButton[] { commands._default[6] },
                });

                public static ReplyKeyboardMarkup orderGame = new(new[]
                {
                    new KeyboardButton[] { commands._default[7] },
                    new KeyboardButton[] { commands._default[8] },
                    new KeyboardButton[] { commands._default[9] },
                    new KeyboardButton[] { commands._default[6] },
                });

                /// <summary>
                /// Confirm the game order, go back to the edition list through the games button, or
                /// go back to the menu.
                /// </summary>
                public static ReplyKeyboardMarkup orderGameProof = new(new[]
                {
                    new KeyboardButton[] { commands._default[10] },
                    new KeyboardButton[] { commands._default[5] },
                    new KeyboardButton[] { commands._default[6] },
                });
            }
        }
        /// <summary>
        /// Static, so every chat shares it. start only checks whether it is zero.
        /// </summary>
        private static long timeCardOnLineCount = 0;

        /// <summary>
        /// Handles one text from one chat. It resolves the bot and the chat user through the web
        /// API, then walks an if-else chain of exact, case-sensitive comparisons and sends at most
        /// one reply. Text that matches no branch gets no reply.
        /// </summary>
        public static async Task start(
            ITelegramBotClient botClient, 
            CancellationToken cancellationToken, 
            string incMessageText,
            long incChatId)
        {
            // The bot is looked up by the client's BotId as text, and its Id feeds the user
            // lookup, so this call must come first. If either await throws, no reply is sent.
            var curBot = await bot.api.getData.byConId(botClient.BotId.ToString(),cybetix.auth.currentUserWebApiAuthString);
            var curUser = await botUser.api.getData.byTGMUserIdAndBotId(
                incChatId,curBot.Id,cybetix.auth.currentUserWebApiAuthString);

            // /start and Меню both return to the greeting and the main keyboard.
            if ( incMessageText == pelvoroWoWHelper.commands._default[0]
                || incMessageText == pelvoroWoWHelper.commands._default[6]
            )
            {
                await msgSend.txt(botClient, cancellationToken,
                    pelvoroWoWHelper.keyboards._default.start,
                    pelvoroWoWHelper.commands.msgsToSend[3],
                    incChatId
                    );
            }
            else if(incMessageText == pelvoroWoWHelper.commands._default[1])
            {
                // Both cases send the card offer text. A count of zero picks the order keyboard,
                // and any other count picks the pay keyboard.
                if (timeCardOnLineCount == 0)
                {
                    await msgSend.txt(botClient, cancellationToken,
                        pelvoroWoWHelper.keyboards._default.order,
                        pelvoroWoWHelper.commands.msgsToSend[0],
                        incChatId
                        );
                }
                else
                {
                    await msgSend.txt(botClient, cancellationToken,
                        pelvoroWoWHelper.keyboards._default.pay,
                        pelvoroWoWHelper.commands.msgsToSend[0],
                        incChatId
                        );
                }
            }
            else if (incMessageText == pelvoroWoWHelper.commands._default[2])
            {
                await msgSend.txt(botClient, cancellationToken,
                    pelvoroWoWHelper.keyboards._default.orderProof,
                    pelvoroWoWHelper.commands.msgsToSend[1],
                    incChatId
                    );
            }
            else if (incMessageText == pelvoroWoWHelper.commands._default[3])
            {
                await msgSend.txt(botClient, cancellationToken,
                    pelvoroWoWHelper.keyboards._default.orderCancel,
                    pelvoroWoWHelper.commands.msgsToSend[2],
                    incChatId
                    );
            }
            else if (incMessageText == pelvoroWoWHelper.commands._default[4])
            {
                // Cancelling goes back to the main menu with the greeting.
                await msgSend.txt(botClient, cancellationToken,
                    pelvoroWoWHelper.keyboards._default.start,
                    pelvoroWoWHelper.commands.msgsToSend[3],
                    incChatId
                    );
            }
            else if (incMessageText == pelvoroWoWHelper.commands._default[5])
            {
                await msgSend.txt(botClient, cancellationToken,
                    pelvoroWoWHelper.keyboards._default.orderGame,
                    pelvoroWoWHelper.commands.msgsToSend[4],
                    incChatId
                    );
            }
            else if (incMessageText == pelvoroWoWHelper.commands._default[7])
            {
                // Each edition button sends its own text (7→5, 8→6, 9→7) with the same confirm
                // keyboard.
                await msgSend.txt(botClient, cancellationToken,
                    pelvoroWoWHelper.keyboards._default.orderGameProof,
                    pelvoroWoWHelper.commands.msgsToSend[5],
                    incChatId
                    );
            }
            else if (incMessageText == pelvoroWoWHelper.commands._default[8])
            {
                await msgSend.txt(botClient, cancellationToken,
                    pelvoroWoWHelper.keyboards._default.orderGameProof,
                    pelvoroWoWHelper.commands.msgsToSend[6],
                    incChatId
                    );
            }
            else if (incMessageText == pelvoroWoWHelper.commands._default[9])
            {
                await msgSend.txt(botClient, cancellationToken,
                    pelvoroWoWHelper.keyboards._default.orderGameProof,
                    pelvoroWoWHelper.commands.msgsToSend[7],
                    incChatId
                    );
            }
            else if (incMessageText == pelvoroWoWHelper.commands._default[10])
            {
                await msgSend.txt(botClient, cancellationToken,
                    pelvoroWoWHelper.keyboards._default.start,
                    pelvoroWoWHelper.commands.msgsToSend[2],
                    incChatId
                    );
            }
        }
    }
}
