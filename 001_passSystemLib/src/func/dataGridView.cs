/*
 * Defines the row shape for a grid of incoming documents. The DisplayName attributes supply each
 * column's header text. The string properties hold null until they are assigned, and the numeric
 * ones start at zero.
 */
using System.ComponentModel;

namespace passSystemLib.func;

public partial class object_
{
    public class dataGridView
    {

        public class main
        {

            [DisplayName("№")]
            public long Id { get; set; }
            
            [DisplayName("Дата поступления")]
            public DateTime docDate { get; set; }
            
            [DisplayName("Контрагент")]
            public string contragent { get; set; } = null!;
            
            [DisplayName("Накладная")]
            public string document { get; set; } = null!;
            
            [DisplayName("Вес Док.")]
            public double incDocWeght { get; set; } = 0;
            
            [DisplayName("Сумма по документу")]
            public double docPrice { get; set; } = 0;
        }
    }
}
