// Stand-in for Report's application server and the Oracle database behind it (see README.md).
// It listens on 127.0.0.1, keeps the data in an SQLite file that it makes from the schema when the
// file is absent, runs the SQL posted to /query, and does the work of the endpoints that Report
// posts to. Every answer is {status, message, data}; status is "success" when the work is done.
// Usage: Server <port> <database file> <schema file>
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

if (args.Length != 3)
{
    Console.Error.WriteLine("usage: Server <port> <database file> <schema file>");
    return 2;
}
string connectionString = new SqliteConnectionStringBuilder { DataSource = args[1] }.ToString();
if (!File.Exists(args[1]))
{
    using SqliteConnection connection = new SqliteConnection(connectionString);
    connection.Open();
    Command(connection, File.ReadAllText(args[2])).ExecuteNonQuery();
}

WebApplicationBuilder builder = WebApplication.CreateBuilder();
builder.WebHost.UseUrls("http://127.0.0.1:" + args[0]);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
WebApplication app = builder.Build();

Map("/query", Query);
Map("/report/add", (connection, body) => SaveReport(connection, body, false));
Map("/report/update", (connection, body) => SaveReport(connection, body, true));
Map("/report/delete", (connection, body) =>
{
    object? id = Field(body, "id");
    DeleteVariablesAndRoles(connection, id);
    return Changed(Command(connection, "delete from t_report where id = ?", id), "report", id);
});
Map("/report/dictionary/add", (connection, body) =>
    Command(connection, "insert into t_report_dictionary (name, sql) values (?, ?) returning id",
        Field(body, "name"), Field(body, "sql")).ExecuteScalar());
Map("/report/dictionary/update", (connection, body) =>
    Changed(Command(connection, "update t_report_dictionary set name = ?, sql = ? where id = ?",
        Field(body, "name"), Field(body, "sql"), Field(body, "id")), "dictionary", Field(body, "id")));
Map("/report/dictionary/delete", (connection, body) =>
    Changed(Command(connection, "delete from t_report_dictionary where id = ?", Field(body, "id")), "dictionary", Field(body, "id")));
// The schema sets the creation date and the default status of a new organization.
Map("/organization/add", (connection, body) =>
    Command(connection, "insert into t_organization (name, alias, type, address, contact, phone, memo) values (?, ?, ?, ?, ?, ?, ?) returning id",
        Field(body, "name"), Field(body, "alias"), Field(body, "type"), Field(body, "address"),
        Field(body, "contact"), Field(body, "phone"), Field(body, "memo")).ExecuteScalar());
Map("/organization/update", (connection, body) =>
    Changed(Command(connection, "update t_organization set name = ?, alias = ?, type = ?, address = ?, contact = ?, phone = ?, status = ?, memo = ?, modify_date = datetime('now', 'localtime') where id = ?",
        Field(body, "name"), Field(body, "alias"), Field(body, "type"), Field(body, "address"), Field(body, "contact"),
        Field(body, "phone"), Field(body, "status"), Field(body, "memo"), Field(body, "id")), "organization", Field(body, "id")));

app.Run();
return 0;

// Answers a post to path with the work's result, each post in a transaction of its own.
void Map(string path, Func<SqliteConnection, JsonElement, object?> work)
{
    app.MapPost(path, async (HttpRequest request) =>
    {
        try
        {
            using JsonDocument body = await JsonDocument.ParseAsync(request.Body);
            using SqliteConnection connection = new SqliteConnection(connectionString);
            connection.Open();
            using SqliteTransaction transaction = connection.BeginTransaction();
            object? data = work(connection, body.RootElement);
            transaction.Commit();
            return Results.Json(new { status = "success", message = "", data });
        }
        catch (Exception e)
        {
            return Results.Json(new { status = "error", message = e.Message, data = (object?)null });
        }
    });
}

// Runs {sql, args}: the columns, even when no row comes back, and the rows. Column names come in
// upper case, as Oracle folds names that are not quoted.
static object Query(SqliteConnection connection, JsonElement body)
{
    object?[] values = body.TryGetProperty("args", out JsonElement args) && args.ValueKind == JsonValueKind.Array
        ? args.EnumerateArray().Select(Value).ToArray() : [];
    using SqliteDataReader reader = Command(connection, ConnectBy(body.GetProperty("sql").GetString()!), values).ExecuteReader();
    string[] columns = Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetName(i).ToUpperInvariant()).ToArray();
    List<object?[]> rows = new List<object?[]>();
    while (reader.Read())
    {
        rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => reader.IsDBNull(i) ? null : reader.GetValue(i)).ToArray());
    }
    return new { columns, rows };
}

// Stores the report row, its variables in the posted order and its roles from the comma-separated
// roleId; an update replaces the variables and roles it had.
static object? SaveReport(SqliteConnection connection, JsonElement body, bool update)
{
    object? id = Field(body, "id");
    object?[] report = [Field(body, "parentId"), Field(body, "name"), Field(body, "sql"), Field(body, "memo")];
    if (update)
    {
        Changed(Command(connection, "update t_report set parent_id = ?, name = ?, report_sql = ?, memo = ? where id = ?", [.. report, id]), "report", id);
        DeleteVariablesAndRoles(connection, id);
    }
    else
    {
        id = Command(connection, "insert into t_report (parent_id, name, report_sql, memo) values (?, ?, ?, ?) returning id", report).ExecuteScalar();
    }
    foreach (JsonElement variable in body.GetProperty("variables").EnumerateArray())
    {
        Command(connection, "insert into t_report_variable (report_id, display_index, name, variable, input_type, input_dictionary, input_enum, default_value, is_display, is_editable, is_require, memo) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
            id, Field(variable, "Index"), Field(variable, "Name"), Field(variable, "Variable"), Field(variable, "InputType"),
            Field(variable, "InputDictionary"), Field(variable, "InputEnum"), Field(variable, "DefaultValue"),
            Field(variable, "IsDisplay"), Field(variable, "IsEditable"), Field(variable, "IsRequire"), Field(variable, "Memo")).ExecuteNonQuery();
    }
    foreach (string roleId in ((Field(body, "roleId") as string) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
    {
        Command(connection, "insert into t_report_role (report_id, role_id) values (?, ?)", id, roleId).ExecuteNonQuery();
    }
    return id;
}

static void DeleteVariablesAndRoles(SqliteConnection connection, object? id)
{
    Command(connection, "delete from t_report_variable where report_id = ?", id).ExecuteNonQuery();
    Command(connection, "delete from t_report_role where report_id = ?", id).ExecuteNonQuery();
}

// Runs an update or delete, which fails when no row had that id.
static object? Changed(SqliteCommand command, string what, object? id)
{
    if (command.ExecuteNonQuery() == 0)
    {
        throw new InvalidOperationException($"no {what} with id {id}");
    }
    return id;
}

// Oracle's hierarchical query "select ... from table [alias] start with condition connect by
// [prior] a = [prior] b [order by ...]" as a recursive query that returns the same rows: those
// that match, then each row whose connecting column equals the prior row's, each row once.
// Any other SQL is left as it is.
static string ConnectBy(string sql)
{
    Match match = Regex.Match(sql, @"^\s*select\s+(?<columns>.*?)\s+from\s+(?<table>\w+)(?:\s+(?<alias>\w+))?\s+start\s+with\s+(?<start>.*?)\s+connect\s+by\s+(?<leftPrior>prior\s+)?(?:\w+\.)?(?<left>\w+)\s*=\s*(?:prior\s+)?(?:\w+\.)?(?<right>\w+)(?<order>\s+order\s+by\s+.*?)?\s*$",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);
    if (!match.Success)
    {
        return sql;
    }
    string table = match.Groups["table"].Value;
    string alias = match.Groups["alias"].Success ? match.Groups["alias"].Value : table;
    string prior = match.Groups[match.Groups["leftPrior"].Success ? "left" : "right"].Value;
    string next = match.Groups[match.Groups["leftPrior"].Success ? "right" : "left"].Value;
    return $"with recursive connected as (select {alias}.* from {table} {alias} where {match.Groups["start"].Value} "
        + $"union select {alias}.* from {table} {alias} join connected on {alias}.{next} = connected.{prior}) "
        + $"select {match.Groups["columns"].Value} from connected {alias}{match.Groups["order"].Value}";
}

// A command with each ? outside quotes bound in order to the values.
static SqliteCommand Command(SqliteConnection connection, string sql, params object?[] values)
{
    StringBuilder text = new StringBuilder();
    bool quoted = false;
    int count = 0;
    foreach (char c in sql)
    {
        quoted ^= c == '\'';
        text.Append(c == '?' && !quoted ? "?" + ++count : c.ToString());
    }
    SqliteCommand command = connection.CreateCommand();
    command.CommandText = text.ToString();
    for (int i = 0; i < values.Length; i++)
    {
        command.Parameters.AddWithValue("?" + (i + 1), values[i] ?? DBNull.Value);
    }
    return command;
}

static object? Field(JsonElement body, string name)
{
    return body.TryGetProperty(name, out JsonElement value) ? Value(value) : null;
}

static object? Value(JsonElement value)
{
    return value.ValueKind switch
    {
        JsonValueKind.String => value.GetString(),
        JsonValueKind.Number => value.TryGetInt64(out long number) ? number : value.GetDouble(),
        JsonValueKind.True => 1L,
        JsonValueKind.False => 0L,
        _ => null
    };
}
