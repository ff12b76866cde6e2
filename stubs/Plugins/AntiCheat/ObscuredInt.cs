// Stand-in for Anti-Cheat Toolkit's ObscuredInt (CodeStage.AntiCheat.ObscuredTypes): an int kept XOR-ed with a random key; JSON writes it as a plain number.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredIntConverter))]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private static readonly Random Keys = new Random();

        private int _key;
        private int _hiddenValue;

        private ObscuredInt(int value)
        {
            lock (Keys)
            {
                _key = Keys.Next(int.MinValue, int.MaxValue);
            }
            _hiddenValue = value ^ _key;
        }

        private int Value
        {
            // Reading the value here never checks for tampering. Anti-Cheat Toolkit's ObscuredInt
            // also keeps a plain fake copy and, on read, reports a mismatch to a running
            // ObscuredCheatingDetector. In this stub that detector's callback runs only when a
            // test invokes it.
            get { return _hiddenValue ^ _key; }
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Value;
        }

        public bool Equals(ObscuredInt other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredInt)
            {
                return Equals((ObscuredInt)obj);
            }
            return obj is int && Value == (int)obj;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    /// <summary>Writes an ObscuredInt as its number and reads it back from one.</summary>
    internal sealed class ObscuredIntConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ObscuredInt) || objectType == typeof(ObscuredInt?);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteValue((int)(ObscuredInt)value);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return objectType == typeof(ObscuredInt) ? (object)default(ObscuredInt) : null;
            }
            ObscuredInt value = Convert.ToInt32(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }
    }
}
