/*
 * Reads and writes a queue of level ids paired with optional timestamps. Writing uses default
 * serialization, which emits the queue as a JSON array. Reading loads that array into a list and
 * builds the queue from it, so the first array element is dequeued first.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections;
using System.Collections.Generic;

public class QueueConverter : JsonConverter
{
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        serializer.Serialize(writer, value);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        Queue<KeyValuePair<int, DateTime?>> queue = new Queue<KeyValuePair<int, DateTime?>>();
        // A null token, or any token that is not an array, yields an empty queue rather than null.
        if (reader.TokenType != JsonToken.Null)
        {
            if (reader.TokenType == JsonToken.StartArray)
            {
                JToken arr = JToken.Load(reader);
                var items = arr.ToObject<List<KeyValuePair<int, DateTime?>>>();
                queue = new Queue<KeyValuePair<int, DateTime?>>(items);
            }
        }
        return queue;
    }

    /// <summary>
    /// Matches only IList, so the converter is applied through the attribute on SaveGame.Gifts.
    /// </summary>
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(IList);
    }
}
