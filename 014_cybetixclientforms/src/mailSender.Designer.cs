namespace cybetix.client.forms
{
    partial class mailSender
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button button38;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button button37;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textBox10;
        private System.Windows.Forms.RichTextBox richTextBox5;
        private System.Windows.Forms.Button button32;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            button38 = new System.Windows.Forms.Button();
            label12 = new System.Windows.Forms.Label();
            button37 = new System.Windows.Forms.Button();
            label14 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            textBox10 = new System.Windows.Forms.TextBox();
            richTextBox5 = new System.Windows.Forms.RichTextBox();
            button32 = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // button38
            // 
            button38.Location = new System.Drawing.Point(740, 215);
            button38.Name = "button38";
            button38.Size = new System.Drawing.Size(122, 23);
            button38.TabIndex = 26;
            button38.Text = "Удалить все файлы";
            button38.UseVisualStyleBackColor = true;
            button38.Click += button38_Click;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(104, 241);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(44, 15);
            label12.TabIndex = 25;
            label12.Text = "label12";
            // 
            // button37
            // 
            button37.Location = new System.Drawing.Point(740, 186);
            button37.Name = "button37";
            button37.Size = new System.Drawing.Size(122, 23);
            button37.TabIndex = 24;
            button37.Text = "Добавить файлы";
            button37.UseVisualStyleBackColor = true;
            button37.Click += button37_Click;
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(64, 9);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(34, 15);
            label14.TabIndex = 22;
            label14.Text = "Тема";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(62, 35);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(36, 15);
            label13.TabIndex = 23;
            label13.Text = "Текст";
            // 
            // textBox10
            // 
            textBox10.Location = new System.Drawing.Point(104, 6);
            textBox10.Name = "textBox10";
            textBox10.Size = new System.Drawing.Size(630, 23);
            textBox10.TabIndex = 21;
            // 
            // richTextBox5
            // 
            richTextBox5.Location = new System.Drawing.Point(104, 35);
            richTextBox5.Name = "richTextBox5";
            richTextBox5.Size = new System.Drawing.Size(630, 203);
            richTextBox5.TabIndex = 20;
            richTextBox5.Text = "";
            // 
            // button32
            // 
            button32.Location = new System.Drawing.Point(9, 215);
            button32.Name = "button32";
            button32.Size = new System.Drawing.Size(88, 23);
            button32.TabIndex = 19;
            button32.Text = "Отправить";
            button32.UseVisualStyleBackColor = true;
            button32.Click += button32_Click;
            // 
            // mailSender
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(876, 327);
            Controls.Add(button38);
            Controls.Add(label12);
            Controls.Add(button37);
            Controls.Add(label14);
            Controls.Add(label13);
            Controls.Add(textBox10);
            Controls.Add(richTextBox5);
            Controls.Add(button32);
            Name = "mailSender";
            ShowIcon = false;
            Text = "Отправка e-mail";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
