/*
 * Defines row shapes for binding bill data to grids and list views, with a Russian DisplayName
 * caption on each property that a data-bound grid uses as the column header. The classes hold no
 * logic: callers fill them from bills and bind lists of them. The bill date and amount columns are
 * strings, so they arrive already formatted, while the added timestamp stays a DateTime.
 */
using System;

namespace accounting.func
{
    public partial class billToPay
    {
        public partial class dataGridView
        {
            /// <summary>
            /// Full bill row with these columns: number, firm, project, bill number and date, sum,
            /// counterparty, comment, time added and the employee who added it.
            /// </summary>
            public class main
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }
                [System.ComponentModel.DisplayName("Фирма")]
                public string client { get; set; }
                [System.ComponentModel.DisplayName("Проект")]
                public string project { get; set; }
                [System.ComponentModel.DisplayName("Номер")]
                public string billNumber { get; set; }
                [System.ComponentModel.DisplayName("Дата")]
                public string billDate { get; set; }
                /// <summary>
                /// Sum as display text, already formatted by whoever fills the row.
                /// </summary>
                [System.ComponentModel.DisplayName("Сумма")]
                public string billtotalCost { get; set; }
                [System.ComponentModel.DisplayName("Контрагент")]
                public string billContragent { get; set; }
                [System.ComponentModel.DisplayName("Комментарий")]
                public string customComment { get; set; }
                [System.ComponentModel.DisplayName("Добавлен")]
                public System.DateTime dtadded { get; set; }
                [System.ComponentModel.DisplayName("Сотрудник")]
                public string whoAdd { get; set; }
            }
            /// <summary>
            /// Same columns as main without the firm, for a report where all rows belong to one
            /// firm.
            /// </summary>
            public class forReportByFirm
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }
                [System.ComponentModel.DisplayName("Проект")]
                public string project { get; set; }
                [System.ComponentModel.DisplayName("Номер")]
                public string billNumber { get; set; }
                [System.ComponentModel.DisplayName("Дата")]
                public string billDate { get; set; }
                [System.ComponentModel.DisplayName("Сумма")]
                public string billtotalCost { get; set; }
                [System.ComponentModel.DisplayName("Контрагент")]
                public string billContragent { get; set; }
                [System.ComponentModel.DisplayName("Комментарий")]
                public string customComment { get; set; }
                [System.ComponentModel.DisplayName("Добавлен")]
                public System.DateTime dtadded { get; set; }
                [System.ComponentModel.DisplayName("Сотрудник")]
                public string whoAdd { get; set; }
            }
            /// <summary>
            /// Photo rows with number, photo type, order, counterparty and photo upload date, and
            /// no bill fields.
            /// </summary>
            public class report
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }
                [System.ComponentModel.DisplayName("Тип фото")]
                public string type { get; set; }
                [System.ComponentModel.DisplayName("Заказ")]
                public string manOrder { get; set; }
                [System.ComponentModel.DisplayName("Конграгент")]
                public string contragent { get; set; }
                [System.ComponentModel.DisplayName("Дата загрузки фото")]
                public DateTime dt { get; set; }
            }
            /// <summary>
            /// One-column row showing a counterparty name.
            /// </summary>
            public class listview
            {
                [System.ComponentModel.DisplayName("Конграгент")]
                public string contragent { get; set; }
            }
            /// <summary>
            /// One-column row showing a firm name.
            /// </summary>
            public class listview2
            {
                [System.ComponentModel.DisplayName("Фирма")]
                public string firm { get; set; }
            }
        }
    }
}
