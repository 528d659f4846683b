// The short example: with BACKEND_DB and BACKEND_API pointing at the REST stand-in, makes program 2,
// a client and a user through the library's own calls, then signs the user in to program 2.
string email = args.Length > 0 ? args[0] : "user@company.example";
string password = args.Length > 1 ? args[1] : "secret";
string key = pLib.globalConst.apiKeyForDockerBot;

if ((await cybetix.programs.func.programm.api.getData.byId(2, key))?.Id is null or 0)
    await cybetix.programs.func.programm.Add(new cybetix.programs.db.programm { Id = 2, name = "Example program", folder = "example", process = "example" });

var user = await cybetix.client.func.clientUser.api.getData.byEmail(email, key);
if (user.Id == 0)
{
    var client = await cybetix.client.func.client.add(new cybetix.client.db.client { name = "Example client" });
    await cybetix.client.func.clientUser.api.putData.putNewAsync(new cybetix.client.db.clientUser
    {
        email = email,
        fio = "Иванов Пётр",
        clientId = client.Id,
        password = "",
        password1 = cybetix.auth.pswdGet(password, email)
    }, key);
}

await cybetix.auth.start(email, password, 2, 1, false, false);
Console.WriteLine($"verified: {cybetix.auth.verified}");
Console.WriteLine($"verifiedReason: {cybetix.auth.verifiedReason}");
