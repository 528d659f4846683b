/*
 * Gives callers a database model instance.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

using pLib.func.pring;
using pLib.func.consts;

namespace telegramLib.db
{

public class func
{
    //получение хранилищ и словарей базы
    public class load
    {
        /// <summary>
        /// Each call constructs and returns a new model; nothing is cached between calls.
        /// </summary>
        static public model? context()
        {
            model? mdl = new model();

            if (mdl!= null)
            {
                return mdl;
            }

            return null;
        }
    }
}
}
