/*
 * Defines the columns of a receipt and zinc grid: each property is one column, and its DisplayName
 * is the header text a data-bound grid shows. The class only holds values; nothing here computes
 * them.
 */
using System;
using System.ComponentModel;

namespace passSystemLib.func
{
    public partial class secureSetting
    {
        public partial class dataGridView
        {
            public class main
            {
                [DisplayName("№")]
                public Int64 Id { get; set; }

                /// <summary>
                /// Shares the header № with Id, so two columns carry the same title.
                /// </summary>
                [DisplayName("№")]
                public string number { get; set; }

                [DisplayName("Контрагент")]
                public string contragent { get; set; }

                [DisplayName("Документ основание")]
                public string document { get; set; }


                /// <summary>
                /// Quantities and weights come in pairs, first as stated in the document and then
                /// as actually counted.
                /// </summary>
                [DisplayName("Кол-во Док.")]
                public double incDocCount { get; set; }
                [DisplayName("Вес Док.")]
                public double incDocWeght { get; set; }

                [DisplayName("Кол-во Факт")]
                public double factCount { get; set; }
                [DisplayName("Вес Факт")]
                public double factWeght { get; set; }

                /// <summary>
                /// traverses is an integer count, while every other figure is a double.
                /// </summary>
                [DisplayName("Траверс")]
                public int traverses { get; set; }
                [DisplayName("Кол-во с траверс")]
                public double traversCount { get; set; }
                /// <summary>
                /// traversWeght and traversWeght2 are headed as black weight and white weight.
                /// </summary>
                [DisplayName("Вес Черный")]
                public double traversWeght { get; set; }
                [DisplayName("Вес Белый")]
                public double traversWeght2 { get; set; }

                [DisplayName("Фактический расход цинка, кг")]
                public double zinkWeight { get; set; }
                /// <summary>
                /// Headed as kilograms of zinc per tonne of metal, which is a rate, whereas
                /// zinkWeight is a total in kilograms.
                /// </summary>
                [DisplayName("Расход цинка в кг/т(металла)")]
                public double zinkWeight2 { get; set; }
            }
        }
    }
}
