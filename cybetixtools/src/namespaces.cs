/*
 * Namespaces of the larger program that some files name in their using lines; nothing in them is
 * called here.
 */
namespace pLib.func.pring { }
namespace pLib.func.consts { }
namespace pLib.database { }
namespace pLibData { }
namespace telegramLib.base_ { }
namespace cybetix.tools.reply { }
namespace cybetix.tools.dataGridView { }
namespace cybetix.client.db.owdb { }
namespace itLib.func.internalFunct { }
namespace itInventWH.db.func { }
