/*
 * Stand-in for the REST back end that every api.getData / api.putData / api.delete class calls at
 * apiSrvCurrent() + "/api/...". It answers HEAD and GET on /healthz and /owhealthz, and each route
 * listed in routes/*.cs (one file per part) by running the same func class's database method
 * (load / add / modify / del) or, where the class has none, the plain thing on the entity's DbSet.
 * So a record put through the API half is read back through the database half and the other way
 * round (BACKEND_DB decides where the database lives). The last path segment is "args,authString";
 * the auth string is not checked. Bodies arrive as JSON (camelCase) and replies go out through
 * Newtonsoft.Json, shaped as the caller reads them: one object ({} when nothing is found, null where
 * the callers test for null) or a list.
 * Start: BACKEND_DB=<folder> dotnet run --project stubs/api [http://127.0.0.1:<port>]
 */
using System.Collections;
using System.Globalization;
using System.Reflection;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace stubApi;

public class backendApi
{
    /// <summary>
    /// Builds the stand-in listening on url (for example http://127.0.0.1:5080); Start or Run it.
    /// </summary>
    public static WebApplication build(string url)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        var t = routes.load();
        app.MapMethods("/healthz", new[] { "GET", "HEAD" }, () => Results.Ok());
        app.MapMethods("/owhealthz", new[] { "GET", "HEAD" }, () => Results.Ok());
        app.Map("/api/{**rest}", t.answer);
        return app;
    }

    public static void Main(string[] args)
    {
        string url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("BACKEND_API") ?? "http://127.0.0.1:5080";
        // The database methods behind some routes call the API again: point them at this one.
        if (Environment.GetEnvironmentVariable("BACKEND_API") == null)
            Environment.SetEnvironmentVariable("BACKEND_API", url);
        build(url).Run();
    }
}

/// <summary>
/// What a handler gets: the entity type of its route, the path arguments before the auth string,
/// the auth string, the record sent as the body and the request itself.
/// </summary>
public class call
{
    public Type type;
    public string[] args;
    public string auth;
    public string segment;
    public object body;
    public HttpRequest request;

    public string query(string name) => request.Query[name];

    public long id(int i = 0) => long.Parse(args[i]);

    public DbContext context() => (DbContext)Activator.CreateInstance(routes.contextOf(type));

    public List<object> rows()
    {
        using (var ctx = context())
            return ((IEnumerable)routes.setOf(type).GetValue(ctx)).Cast<object>().ToList();
    }

    public string keyName()
    {
        using (var ctx = context())
            return ctx.Model.FindEntityType(type).FindPrimaryKey().Properties[0].Name;
    }

    public async Task<object> find(string id)
    {
        using (var ctx = context())
        {
            var key = ctx.Model.FindEntityType(type).FindPrimaryKey().Properties[0];
            return await ctx.FindAsync(type, routes.convert(id, key.ClrType));
        }
    }

    /// <summary>
    /// Saves the body alone in the given state: its navigations are cleared first, so nothing
    /// it carries is added or changed along with it.
    /// </summary>
    public async Task<object> save(EntityState state)
    {
        using (var ctx = context())
        {
            foreach (var nav in ctx.Model.FindEntityType(type).GetNavigations())
                nav.PropertyInfo?.SetValue(body, null);
            ctx.Entry(body).State = state;
            await ctx.SaveChangesAsync();
            return body;
        }
    }
}

/// <summary>
/// One way to answer a route: n is the number of path arguments before the auth string.
/// </summary>
public class op
{
    public int n;
    public Func<call, Task<object>> run;

    public op(int n, Func<call, Task<object>> run)
    {
        this.n = n;
        this.run = run;
    }

    public static op of(int n, Func<call, Task<object>> run) => new op(n, run);
    public static op by(int n, Func<call, object> run) => new op(n, c => Task.FromResult(run(c)));

    public static readonly op find = new op(1, c => c.find(c.args[0]));
    public static readonly op all = by(0, c => c.rows());
    public static readonly op takeN = by(1, c => newest(c, int.Parse(c.args[0])));
    public static op take(int count) => by(0, c => newest(c, count));
    public static readonly op add = new op(0, c => c.save(EntityState.Added));
    public static readonly op update = new op(0, c => c.save(EntityState.Modified));
    public static readonly op remove = new op(1, async c =>
    {
        object found = await c.find(c.args[0]);
        if (found == null)
            return null;
        using (var ctx = c.context())
        {
            ctx.Remove(found);
            await ctx.SaveChangesAsync();
        }
        return found;
    });

    /// <summary>
    /// The rows whose named fields equal the path arguments, in order (strings ignore case).
    /// </summary>
    public static op where(params string[] fields) => by(fields.Length, c =>
        c.rows().Where(e => fields.Select((f, i) => same(e.GetType().GetProperty(f).GetValue(e), c.args[i])).All(x => x)).ToList());

    static object newest(call c, int count)
    {
        string keyName = c.keyName();
        return c.rows().OrderByDescending(e => e.GetType().GetProperty(keyName).GetValue(e)).Take(count).ToList();
    }

    static bool same(object value, string arg)
    {
        if (value == null)
            return arg == "";
        if (value is string s)
            return string.Equals(s, arg, StringComparison.OrdinalIgnoreCase);
        try
        {
            return value.Equals(routes.convert(arg, value.GetType()));
        }
        catch (FormatException)
        {
            return false;
        }
    }
}

/// <summary>
/// The routes of one entity type, added under a path prefix (a path starting with "/" stands on
/// its own). how is an op, or "class.method" (or "method") of the func class: its entity-typed
/// parameter gets the body (on DELETE the record found by the first argument), a string parameter
/// named auth... the auth string, the others the path arguments in order. one/list say what the
/// caller reads: one object or a list; oneOrNull answers null, not {}, when nothing is found.
/// </summary>
public class set<T> where T : class
{
    readonly routes table;
    readonly string prefix;
    readonly Type func;

    public set(routes table, string prefix, Type func)
    {
        this.table = table;
        this.prefix = prefix;
        this.func = func;
    }

    public set<T> one(string path, object how) => on("GET", path, how, false);
    public set<T> oneOrNull(string path, object how) => on("GET", path, how, false, true);
    public set<T> list(string path, object how) => on("GET", path, how, true);
    public set<T> list(string path, Func<T, bool> keep) => list(path, op.by(0, c => c.rows().Cast<T>().Where(keep).ToList()));
    public set<T> list(string path, Func<T, string, bool> keep) => list(path, op.by(1, c => c.rows().Cast<T>().Where(e => keep(e, c.args[0])).ToList()));
    public set<T> post(string path, object how = null) => on("POST", path, how ?? op.add, false);
    public set<T> put(string path, object how = null) => on("PUT", path, how ?? op.update, false);
    public set<T> delete(string path, object how = null) => on("DELETE", path, how ?? op.remove, false);

    set<T> on(string verb, string path, object how, bool list, bool orNull = false)
    {
        string full = path.StartsWith("/") ? path.Substring(1) : path == "" ? prefix : prefix + "/" + path;
        var ops = how is op o ? new List<op> { o } : twins((string)how, verb);
        foreach (var x in ops)
            table.add(verb + " " + full, new routes.entry { type = typeof(T), list = list, orNull = orNull, op = x });
        return this;
    }

    List<op> twins(string name, string verb)
    {
        int dot = name.IndexOf('.');
        var owner = dot < 0 ? func : func.GetNestedType(name.Substring(0, dot), BindingFlags.Public | BindingFlags.NonPublic);
        var methods = owner?.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
            .Where(m => m.Name == name.Substring(dot + 1) && !m.GetParameters().Any(x => x.ParameterType.IsByRef)).ToList();
        if (methods == null || methods.Count == 0)
            throw new MissingMethodException(func.FullName + "." + name);
        return methods.Select(m => twin(m, verb == "DELETE")).ToList();
    }

    static bool isAuth(ParameterInfo p) => p.ParameterType == typeof(string) && p.Name.StartsWith("auth", StringComparison.OrdinalIgnoreCase);

    static op twin(MethodInfo m, bool byId)
    {
        var ps = m.GetParameters();
        bool hasBody = ps.Any(x => x.ParameterType == typeof(T));
        int n = ps.Count(x => x.ParameterType != typeof(T) && !isAuth(x)) + (byId && hasBody ? 1 : 0);
        return new op(n, async c =>
        {
            object body = c.body;
            int i = 0;
            if (byId && hasBody && (body = await c.find(c.args[i++])) == null)
                return null;
            object[] values = ps.Select(x => x.ParameterType == typeof(T) ? body : isAuth(x) ? c.auth : routes.convert(c.args[i++], x.ParameterType)).ToArray();
            object r = m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, values, null);
            if (r is Task task)
            {
                await task;
                r = m.ReturnType.IsGenericType ? m.ReturnType.GetProperty("Result").GetValue(task) : null;
            }
            return r is null or bool ? body : r;
        });
    }
}

/// <summary>
/// All routes, gathered from every method of this (partial) class that takes a routes table:
/// one file per part in routes/.
/// </summary>
public partial class routes
{
    public class entry
    {
        public Type type;
        public bool list;
        public bool orNull;
        public op op;
    }

    readonly Dictionary<string, List<entry>> map = new Dictionary<string, List<entry>>();
    static readonly JsonSerializerSettings json = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
    static readonly Dictionary<Type, (Type context, PropertyInfo set)> sets = typeof(cybetix.tools.backendDb).Assembly.GetTypes()
        .Where(t => typeof(DbContext).IsAssignableFrom(t) && !t.IsAbstract)
        .SelectMany(t => t.GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
            .Select(p => (entity: p.PropertyType.GetGenericArguments()[0], context: t, set: p)))
        .GroupBy(x => x.entity).ToDictionary(g => g.Key, g => (g.First().context, g.First().set));

    public static Type contextOf(Type entity) => sets[entity].context;
    public static PropertyInfo setOf(Type entity) => sets[entity].set;

    public set<T> of<T>(string prefix, Type func = null) where T : class => new set<T>(this, prefix, func);

    public void add(string key, entry e)
    {
        if (!map.TryGetValue(key, out var list))
            map[key] = list = new List<entry>();
        list.Add(e);
    }

    public static routes load()
    {
        var t = new routes();
        foreach (var m in typeof(routes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                     .Where(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(routes)))
            m.Invoke(null, new object[] { t });
        return t;
    }

    public static object convert(string s, Type t)
    {
        t = Nullable.GetUnderlyingType(t) ?? t;
        if (t == typeof(string))
            return s;
        if (t == typeof(DateTime))
            return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        if (t == typeof(Guid))
            return Guid.Parse(s);
        if (t.IsEnum)
            return Enum.Parse(t, s, true);
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Finds the longest registered route the path starts with; the rest is "args,auth". Of the
    /// handlers on one route, the one whose argument count leaves exactly the auth string wins,
    /// then one that takes every piece (no auth string), else the first.
    /// </summary>
    public async Task answer(HttpContext http)
    {
        string path = http.Features.Get<IHttpRequestFeature>().RawTarget.Split('?')[0].Substring("/api/".Length);
        List<entry> found = null;
        string segment = null;
        string[] parts = null;
        for (int i = path.Length; (i = path.LastIndexOf('/', i - 1)) > 0;)
        {
            if (!map.TryGetValue(http.Request.Method + " " + path.Substring(0, i), out found))
                continue;
            segment = Uri.UnescapeDataString(path.Substring(i + 1));
            parts = segment.Split(',');
            // A "/" inside the arguments (an address with its mask) is taken, one in the auth
            // string or in an unknown route ("all/notSended/auth" against "all") is not; an
            // escaped one (%2F) is part of an argument.
            if (!path.Substring(i + 1).Contains('/') || !parts[^1].Contains('/') && found.Any(x => x.op.n == parts.Length - 1))
                break;
            found = null;
        }
        if (found == null)
        {
            http.Response.StatusCode = 404;
            return;
        }
        var e = found.FirstOrDefault(x => x.op.n == parts.Length - 1) ?? found.FirstOrDefault(x => x.op.n == parts.Length) ?? found[0];
        var c = new call { type = e.type, segment = segment, args = parts.Take(e.op.n).ToArray(), auth = parts.Length > e.op.n ? parts[^1] : "", request = http.Request };
        object result;
        try
        {
            if (http.Request.Method is "POST" or "PUT")
                c.body = JsonConvert.DeserializeObject(await new StreamReader(http.Request.Body).ReadToEndAsync(), e.type);
            result = await e.op.run(c);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("stubApi " + http.Request.Method + " /api/" + path + ": " + ex);
            http.Response.StatusCode = 500;
            result = null;
        }
        http.Response.ContentType = "application/json; charset=utf-8";
        await http.Response.WriteAsync(reply(result, e.list, e.orNull));
    }

    /// <summary>
    /// A list caller gets a list ([] for nothing), a single caller one object ({} for nothing, or
    /// null where the caller tests for null).
    /// </summary>
    static string reply(object r, bool list, bool orNull)
    {
        if (list)
            return JsonConvert.SerializeObject(r == null ? new object[0] : r is IEnumerable && r is not string ? r : new[] { r }, json);
        if (r is IEnumerable seq && r is not string)
            r = seq.Cast<object>().FirstOrDefault();
        return r == null ? orNull ? "null" : "{}" : JsonConvert.SerializeObject(r, json);
    }
}
