/*
 * Holds app-wide static state: the API address the app calls, the selected pass and the loaded
 * permission settings, all shared by every caller.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using passSystemLib.db;

namespace passSystemLib;

public class globalConst
{
    public static string fromInputForm = "";
    private static string apiProdSrv = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://passes.api.example";
    private static string apiDevSrv01 = "https://passes.dev.api.example";

    public static string apiSrvCurrent()
    {
        return apiProdSrv;
    }

    public static pass passSelector = new pass();
    public static secureSetting secureSettingLoaded = new secureSetting();
}
