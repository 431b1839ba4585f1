// Stand-in for MsgPack.ObjectPacker (the msgpack library that src/MsgPack/ comes from): writes a class
// as a MessagePack map of its fields by name (the field map from ReflectionCache) and reads it back,
// each value through the MessagePack package's writer and reader. Numbers, bool, strings, enums (as
// their integer), DateTime (the local clock time, read back as local), arrays, List<T>, nested
// classes and null. Keys the class does not have are skipped; a malformed input is a FormatException.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using MessagePack;

namespace MsgPack
{
    public class ObjectPacker
    {
        public byte[] Pack(object o)
        {
            ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
            MessagePackWriter writer = new MessagePackWriter(buffer);
            Write(ref writer, o);
            writer.Flush();
            return buffer.WrittenSpan.ToArray();
        }

        public T Unpack<T>(byte[] buf)
        {
            MessagePackReader reader = new MessagePackReader(buf);
            try { return (T)Read(ref reader, typeof(T)); }
            catch (MessagePackSerializationException e) { throw new FormatException(e.Message, e); }
            catch (OverflowException e) { throw new FormatException(e.Message, e); }
        }

        static void Write(ref MessagePackWriter w, object v)
        {
            switch (v)
            {
                case null: w.WriteNil(); return;
                case string s: w.Write(s); return;
                case bool b: w.Write(b); return;
                case float f: w.Write(f); return;
                case double d: w.Write(d); return;
                case Enum e: w.Write(Convert.ToInt64(e)); return;
                case ulong u: w.Write(u); return;
                case IConvertible c when v.GetType().IsPrimitive: w.Write(c.ToInt64(null)); return;
                case DateTime t: w.Write(DateTime.SpecifyKind(t, DateTimeKind.Utc)); return;
                case IList list:
                    w.WriteArrayHeader(list.Count);
                    foreach (object item in list) Write(ref w, item);
                    return;
            }
            IDictionary<string, FieldInfo> fields = ReflectionCache.Lookup(v.GetType()).FieldMap;
            w.WriteMapHeader(fields.Count);
            foreach (KeyValuePair<string, FieldInfo> f in fields)
            {
                w.Write(f.Key);
                Write(ref w, f.Value.GetValue(v));
            }
        }

        static object Read(ref MessagePackReader r, Type t)
        {
            if (r.TryReadNil()) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return r.ReadString();
            if (t == typeof(bool)) return r.ReadBoolean();
            if (t == typeof(float)) return r.ReadSingle();
            if (t == typeof(double)) return r.ReadDouble();
            if (t.IsEnum) return Enum.ToObject(t, r.ReadInt64());
            if (t == typeof(ulong)) return r.ReadUInt64();
            if (t.IsPrimitive) return Convert.ChangeType(r.ReadInt64(), t);
            if (t == typeof(DateTime)) return DateTime.SpecifyKind(r.ReadDateTime(), DateTimeKind.Local);
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(t.GetElementType(), r.ReadArrayHeader());
                for (int i = 0; i < a.Length; i++) a.SetValue(Read(ref r, t.GetElementType()), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                for (int n = r.ReadArrayHeader(); n > 0; n--) list.Add(Read(ref r, t.GetGenericArguments()[0]));
                return list;
            }
            object o = Activator.CreateInstance(t);
            IDictionary<string, FieldInfo> fields = ReflectionCache.Lookup(t).FieldMap;
            for (int n = r.ReadMapHeader(); n > 0; n--)
            {
                string key = r.ReadString();
                if (key != null && fields.TryGetValue(key, out FieldInfo f)) f.SetValue(o, Read(ref r, f.FieldType));
                else r.Skip();
            }
            return o;
        }
    }
}
