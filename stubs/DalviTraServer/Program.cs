// Stand-in for the content server that the DalviTra client talks to (books, AI courses,
// permissions, share links, book pages and catalogues, coursewares, templates, cloud resources
// and files). Its data is data.json beside it; coursewares uploaded while it runs are kept in
// memory. Start: dotnet run --project stubs/DalviTraServer [--urls http://127.0.0.1:5080]
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
}
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
var store = new Store(JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject());
var gate = new object();

void Api(string path, Func<JsonObject, HttpContext, JsonObject> handler)
{
    app.MapPost(path, async (HttpContext http) =>
    {
        var auth = http.Request.Headers.Authorization.ToString();
        if (!auth.StartsWith("Bearer ") || auth.Length <= "Bearer ".Length)
        {
            return Results.Json(Reply.Fail(401, "未登录"));
        }
        var text = await new StreamReader(http.Request.Body).ReadToEndAsync();
        var body = string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text).AsObject();
        lock (gate)
        {
            return Results.Text(handler(body, http).ToJsonString(Store.Readable), "application/json", Encoding.UTF8);
        }
    });
}

string BaseUrl(HttpContext http) => $"{http.Request.Scheme}://{http.Request.Host}";

Api("/api/account/permission", (body, http) => Reply.Ok(store.Data["permission"].DeepClone()));

Api("/api/books/list", (body, http) =>
{
    var type = body.Int("type");
    var stage = body.Int("stage_id");
    var grade = body.Int("grade_id");
    var subject = body.Int("subject_id");
    var volume = body.Str("volume");
    var search = body.Str("search");
    var books = store.Books.Where(b => b.Str("type") == type.ToString()
        && (stage == 0 || b.Int("period") == stage)
        && (grade == 0 || b.Int("grade_id") == grade)
        && (subject == 0 || b["subject_list"].AsArray().Any(s => s.AsObject().Int("subject_id") == subject))
        && (volume == null || b.Int("volume").ToString() == volume)
        && (string.IsNullOrEmpty(search) || b.Str("name").Contains(search)));
    return Reply.Page(books, body);
});

Api("/api/aicourse/list", (body, http) =>
{
    var grade = body.Int("grade_id");
    var subject = body.Int("subject_id");
    var volume = body.ContainsKey("volume") ? body.Int("volume") : -1;
    var edition = body.Str("edition_id");
    var series = body.Str("course_series_id");
    var seriesIds = new HashSet<int>();
    if (!string.IsNullOrEmpty(series) && series != "0")
    {
        var chosen = store.AllSeries().FirstOrDefault(s => s.Int("id").ToString() == series);
        seriesIds.Add(int.Parse(series));
        foreach (var child in chosen?["children"]?.AsArray() ?? new JsonArray())
        {
            seriesIds.Add(child.AsObject().Int("id"));
        }
    }
    var courses = store.Array("ai_courses").Where(c => (grade == 0 || c.Int("grade_id") == grade)
        && (subject == 0 || c.Int("subject_id") == subject)
        && (volume == -1 || c.Int("volume") == volume)
        && (edition == null || c.Int("edition_id").ToString() == edition)
        && (seriesIds.Count == 0 || seriesIds.Contains(c.Int("course_series_id")))
        && (string.IsNullOrEmpty(body.Str("search")) || c.Str("course_name").Contains(body.Str("search"))));
    return Reply.Page(courses, body);
});

Api("/api/editions", (body, http) =>
{
    var subject = body.Int("subject_id");
    var editions = store.Array("editions").Where(e => subject == 0 || e["subject_ids"].AsArray().Any(s => (int)s == subject))
        .Select(e => new JsonObject { ["id"] = e.Int("id"), ["name"] = e.Str("name") });
    return Reply.Ok(new JsonArray(editions.ToArray<JsonNode>()));
});

Api("/api/aicourse/series", (body, http) =>
{
    var subject = body.Int("subject_id");
    var series = store.Array("course_series").Where(s => subject == 0 || s.Int("subject_id") == subject).Select(s => s.DeepClone());
    return Reply.Ok(new JsonArray(series.ToArray()));
});

Api("/api/courseware/sync_url", (body, http) =>
{
    var courseware = store.Courseware(body.Str("sid"));
    if (courseware == null) return Reply.Fail(404, "课件不存在");
    var sid = courseware.Str("sid");
    var version = courseware.Int("version");
    return Reply.Ok($"{BaseUrl(http)}/share/view?sid={sid}&version={version}&sign={Store.Md5(sid + ":" + version)}");
});

Api("/api/share/add", (body, http) =>
{
    var book = store.Book(body.Str("book_id"));
    if (book == null || string.IsNullOrEmpty(body.Str("url"))) return Reply.Fail(404, "书本不存在");
    book["share_url"] = body.Str("url");
    book["have_sync"] = false;
    return Reply.Ok(body.Str("url"));
});

Api("/api/courseware/guid", (body, http) =>
{
    var courseware = store.Courseware(body.Str("sid"));
    if (courseware == null) return Reply.Fail(404, "课件不存在");
    var guid = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(courseware.Str("sid")))).ToString("N");
    return Reply.Ok($"{BaseUrl(http)}/share/{body.Int("share_type")}/{guid}");
});

Api("/api/books/pages", (body, http) =>
{
    var pages = store.Data["pages"][body.Int("book_id").ToString()]?.AsArray();
    if (pages == null) return Reply.Fail(404, "书本不存在");
    var size = body.ContainsKey("page_size") ? body.Int("page_size") : -1;
    return Reply.Ok(new JsonArray(pages.Take(size < 0 ? pages.Count : size).Select(p => p.DeepClone()).ToArray()));
});

Api("/api/textbook/pages", (body, http) =>
{
    var book = store.Book(body.Int("book_id").ToString());
    if (book == null || book.Str("type") != "1") return Reply.Fail(404, "教材不存在");
    var pages = store.Data["pages"][book.Int("id").ToString()].AsArray();
    return Reply.Ok(new JsonArray(pages.Skip(body.Int("start_index")).Select(p => p.DeepClone()).ToArray()));
});

Api("/api/books/catalog", (body, http) =>
{
    var catalog = store.Data["catalogs"][body.Int("book_id").ToString()]?.AsArray();
    if (catalog == null) return Reply.Fail(404, "书本不存在");
    var size = body.ContainsKey("page_size") ? body.Int("page_size") : -1;
    var items = catalog.Skip(size < 0 ? 0 : body.Int("page_index") * size).Take(size < 0 ? catalog.Count : size);
    return Reply.Ok(new JsonArray(items.Select(c => c.DeepClone()).ToArray()));
});

Api("/api/courseware/templates", (body, http) =>
{
    var courseware = store.Courseware(body.Str("sid"));
    if (courseware == null) return Reply.Fail(404, "课件不存在");
    var used = Store.ParseArray(courseware["files"].AsObject().Str("templateImport")).Select(t => t.AsObject().Int("template_id")).ToHashSet();
    return Reply.Ok(new JsonArray(store.Array("templates").Where(t => used.Contains(t.Int("template_id"))).Select(t => t.DeepClone()).ToArray()));
});

Api("/api/cloud_resources", (body, http) =>
{
    var ids = body["ids"]?.AsArray().Select(i => (string)i).ToHashSet() ?? new HashSet<string>();
    return Reply.Ok(new JsonArray(store.Array("cloud_resources").Where(c => ids.Contains(c.Str("id"))).Select(c => c.DeepClone()).ToArray()));
});

Api("/api/courseware/add", (body, http) =>
{
    var book = store.Book(body.Str("book_id"));
    var sid = "cw" + Guid.NewGuid().ToString("N").Substring(0, 12);
    var courseware = new JsonObject { ["sid"] = sid, ["version"] = 1, ["book_id"] = body.Str("book_id"), ["name"] = body.Str("name"), ["files"] = body["files"]?.DeepClone() ?? new JsonObject() };
    store.Data["coursewares"].AsArray().Add(courseware);
    if (book != null)
    {
        book["sid"] = sid;
        book["have_sync"] = true;
    }
    return Reply.Ok(new JsonObject { ["sid"] = sid, ["version"] = 1 });
});

Api("/api/courseware/change", (body, http) =>
{
    var courseware = store.Courseware(body.Str("sid"));
    if (courseware == null) return Reply.Fail(404, "课件不存在");
    var files = courseware["files"].AsObject();
    foreach (var file in body["files"]?.AsObject() ?? new JsonObject())
    {
        files[file.Key] = file.Value?.DeepClone();
    }
    courseware["version"] = courseware.Int("version") + 1;
    var book = store.Book(courseware.Str("book_id"));
    if (book != null) book["have_sync"] = true;
    return Reply.Ok(new JsonObject { ["sid"] = courseware.Str("sid"), ["version"] = courseware.Int("version") });
});

Api("/api/courseware/get", (body, http) =>
{
    var courseware = store.Courseware(body.Str("sid"));
    if (courseware == null) return Reply.Fail(404, "课件不存在");
    return Reply.Ok(new JsonObject { ["sid"] = courseware.Str("sid"), ["version"] = courseware.Int("version"), ["files"] = courseware["files"].DeepClone() });
});

// Files: template resource lists from the data; page images, audio and other media as blank placeholders.
byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
app.MapGet("/files/{**path}", (string path) =>
{
    var listed = store.Data["files"][path];
    if (listed != null) return Results.Text(listed.ToJsonString(Store.Readable), "application/json", Encoding.UTF8);
    return path.EndsWith(".png") ? Results.Bytes(blankPng, "image/png") : Results.Bytes(Array.Empty<byte>(), "application/octet-stream");
});

app.Run();

/// <summary>Replies in the server's envelope: code (0 = ok), msg, data, paginator.</summary>
static class Reply
{
    public static JsonObject Ok(JsonNode data) => new JsonObject { ["code"] = 0, ["msg"] = "ok", ["data"] = data };

    public static JsonObject Fail(int code, string msg) => new JsonObject { ["code"] = code, ["msg"] = msg };

    /// <summary>One page of items by page_index and page_size, with total_count and total_pages.</summary>
    public static JsonObject Page(IEnumerable<JsonObject> items, JsonObject body)
    {
        var all = items.ToList();
        var size = Math.Max(1, body.ContainsKey("page_size") ? body.Int("page_size") : 20);
        var page = all.Skip(body.Int("page_index") * size).Take(size).Select(i => i.DeepClone()).ToArray();
        var reply = Ok(new JsonArray(page));
        reply["paginator"] = new JsonObject { ["total_count"] = all.Count, ["total_pages"] = (all.Count + size - 1) / size };
        return reply;
    }
}

/// <summary>The server's data, read from data.json; courseware files are kept as text.</summary>
class Store
{
    public static readonly System.Text.Json.JsonSerializerOptions Readable = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public JsonObject Data { get; }

    public Store(JsonObject data)
    {
        Data = data;
        foreach (var courseware in Array("coursewares"))
        {
            var files = courseware["files"].AsObject();
            foreach (var name in files.Select(f => f.Key).ToList())
            {
                files[name] = files[name] is JsonValue ? files[name].DeepClone() : files[name].ToJsonString(Readable);
            }
        }
    }

    public IEnumerable<JsonObject> Array(string name) => Data[name].AsArray().Select(n => n.AsObject());

    public IEnumerable<JsonObject> Books => Array("books");

    public JsonObject Book(string id) => Books.FirstOrDefault(b => b.Int("id").ToString() == id);

    public JsonObject Courseware(string sid) => string.IsNullOrEmpty(sid) ? null : Array("coursewares").FirstOrDefault(c => c.Str("sid") == sid);

    public IEnumerable<JsonObject> AllSeries() => Array("course_series").SelectMany(s => new[] { s }.Concat(s["children"].AsArray().Select(c => c.AsObject())));

    public static JsonArray ParseArray(string json) => string.IsNullOrWhiteSpace(json) ? new JsonArray() : JsonNode.Parse(json) as JsonArray ?? new JsonArray();

    public static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
}

static class JsonObjectExtensions
{
    /// <summary>An int field, read from a number or a numeric string; 0 when absent.</summary>
    public static int Int(this JsonObject obj, string name)
    {
        var node = obj[name];
        if (node == null) return 0;
        return node.GetValueKind() == System.Text.Json.JsonValueKind.String ? int.Parse((string)node) : (int)node;
    }

    /// <summary>A string field, numbers as text; null when absent.</summary>
    public static string Str(this JsonObject obj, string name)
    {
        var node = obj[name];
        if (node == null) return null;
        return node.GetValueKind() == System.Text.Json.JsonValueKind.String ? (string)node : node.ToJsonString();
    }
}
