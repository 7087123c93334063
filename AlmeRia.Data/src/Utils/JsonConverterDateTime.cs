/*
 * System.Text.Json converter that keeps DateTime values in local time both ways. Reading converts
 * UTC to local and marks unspecified values as local without shifting the clock. Writing applies
 * the same rule, then emits the round-trip "o" format, so the stored text carries the local
 * offset.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace AlmeRia.Data.Utils;

public class JsonConverterDateTime : JsonConverter<DateTime>
{
    public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.String &&
            DateTime.TryParse(reader.GetString(), out var dt))
        {
            if (dt.Kind == DateTimeKind.Utc)
                return dt.ToLocalTime();
            if (dt.Kind == DateTimeKind.Unspecified)
                return DateTime.SpecifyKind(dt, DateTimeKind.Local);
            return dt;
        }
        // Non-string tokens and unparsable text give DateTime.MinValue instead of throwing.
        return default;
    }

    public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
    {
        // We'll force serialization in local time (i.e. what you see on the computer)
        DateTime local = value.Kind == DateTimeKind.Local
            ? value
            : (value.Kind == DateTimeKind.Utc
                ? value.ToLocalTime()
                : DateTime.SpecifyKind(value, DateTimeKind.Local));

        writer.WriteStringValue(local.ToString("o")); // ISO 8601 format
    }
}
