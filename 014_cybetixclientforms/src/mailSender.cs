/*
 * Queues one e-mail per recipient. The constructor takes the recipient list, the add and remove
 * buttons build up a list of file contents held in memory, and the send button posts one queue
 * entry per recipient through the web service, then one file record per attachment tied to that
 * entry's Id. Both lists are static, so every open instance of the window uses the same ones.
 * After sending, the subject, the text and the attachments are reset and the file label is
 * redrawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using cybetix.client.db;
using cybetix.mail.func;
using cybetix.tools;
using clientUser = cybetix.client.db.clientUser;

namespace cybetix.client.forms;

public partial class mailSender : Form
{
    /// <summary>
    /// Recipients to mail. The constructor assigns the caller's list itself, not a copy, so later
    /// changes the caller makes to that list show up here.
    /// </summary>
    private static List<clientUser> listCUToPrint = new List<clientUser>();

    /// <summary>
    /// Attachments read so far; each send attaches every item here to every recipient's message.
    /// </summary>
    private static List<msgQueryFile.fileToLoad> toSaveFTLL = new List<msgQueryFile.fileToLoad>();

    public mailSender(List<clientUser> incCUList)
    {
        InitializeComponent();
        listCUToPrint = incCUList;
        label12.Text = "";
    }

    /// <summary>
    /// Works one recipient at a time: each message is awaited before its files, because every file
    /// record needs the Id returned for that message. With 3 recipients and 2 files this makes 3
    /// message calls and 6 file calls. The body goes as plain-text bytes, and the signed-in user's
    /// Id is stored as userId.
    /// </summary>
    private async void button32_Click(object sender, EventArgs e)
    {
        foreach (clientUser recipient in listCUToPrint)
        {
            var queuedMsg = await msgQuery.api.putData.putNewAsync(new mail.db.msgQuery
            {
                valueB = transformation.GetBytes(richTextBox5.Text),
                subject = textBox10.Text,
                comment = "message pushed to query",
                sended = false,
                userId = auth.clientUser.Id,
                address = recipient.email,
                addressName = recipient.fio,
                valueUseHTML = false,
                sendByITSystem = false,
                sendByRegisterSystem = false,
                sendByMailListSystem = true,
                timeStamp = DateTime.Now
            }, auth.currentUserWebApiAuthString);
            foreach (msgQueryFile.fileToLoad fileToLoad in toSaveFTLL)
                await msgQueryFile.api.putData.putNewAsync(new mail.db.msgQueryFile
                {
                    msgQueryId = queuedMsg.Id,
                    name = fileToLoad.filename,
                    data = fileToLoad.data,
                    timeStamp = DateTime.Now
                }, auth.currentUserWebApiAuthString);
        }

        // The reset runs only after every recipient has been queued, so a call that throws leaves
        // the form filled in.
        richTextBox5.Clear();
        textBox10.Clear();
        toSaveFTLL = new List<msgQueryFile.fileToLoad>();
        label12Text();
    }

    /// <summary>
    /// Rebuilds the label as one file name per line, each ending in a newline; a null or empty list
    /// gives an empty label.
    /// </summary>
    private void label12Text()
    {
        var text = "";
        if (toSaveFTLL != null)
            foreach (msgQueryFile.fileToLoad fileToLoad in toSaveFTLL)
            {
                text += fileToLoad.filename + Environment.NewLine;
            }

        label12.Text = text;
    }

    /// <summary>
    /// Works on a copy and swaps it in only when the dialog returns OK, so cancelling keeps the old
    /// files. Files picked again are added again, not merged.
    /// </summary>
    private void button37_Click(object sender, EventArgs e)
    {
        List<msgQueryFile.fileToLoad> list = new List<msgQueryFile.fileToLoad>();
        if (toSaveFTLL != null)
            list.AddRange(toSaveFTLL);
        using var openFileDialog = new OpenFileDialog
        {
            Title = "Open File",
            Multiselect = true
        };
        if (openFileDialog.ShowDialog() == DialogResult.OK)
        {
            string[] fileNames = openFileDialog.FileNames;
            foreach (var filePath in fileNames)
            {
                byte[] data;
                // Each file is read fully into memory when picked, so later changes on disk are
                // not sent.
                using (var fileStream = File.OpenRead(filePath))
                    data = ReadFully(fileStream);
                var item = new msgQueryFile.fileToLoad
                {
                    filename = Path.GetFileName(filePath),
                    data = data
                };
                list.Add(item);
            }

            toSaveFTLL = list;
        }

        label12Text();
    }

    /// <summary>
    /// Copies the stream into memory in 16 KB chunks until Read returns 0. For example, a
    /// 40,000-byte file needs at least three reads (16,384, 16,384 and 7,232 bytes) before the
    /// closing 0; an empty stream gives an empty array.
    /// </summary>
    public static byte[] ReadFully(Stream input)
    {
        var buffer = new byte[16384];
        using (var memoryStream = new MemoryStream())
        {
            int count;
            while ((count = input.Read(buffer, 0, buffer.Length)) > 0) memoryStream.Write(buffer, 0, count);
            return memoryStream.ToArray();
        }
    }

    /// <summary>
    /// Replaces the shared list with an empty one, then clears the label.
    /// </summary>
    private void button38_Click(object sender, EventArgs e)
    {
        toSaveFTLL = new List<msgQueryFile.fileToLoad>();
        label12Text();
    }
}
