// Stand-in for the native quote SDK's message model and wire format. This file is compiled into the
// h5sdkCSharp assembly and into the quote-server stand-in (stubs/H5QuoteServer), so both ends share
// one encoding.
//
// Message model: a message is two records, head and body. A record is an ordered list of entries,
// each keyed by a tag: an item (one or more values, the "members" addressed by index, plus a
// decimal shift) or a group (a list of records). Head tags: 1 business id, 3 packet type
// (0 request, 1 answer, 4 push), 5 function id, 19/20 error number/text, 21 batch number,
// 22 sync number (set by the SDK on a call, echoed in its answer), 52 time stamps, 100 tracks.
//
// Wire format (all integers little-endian):
//   frame   = int32 payloadLength, payload
//   payload = record(head), record(body)
//   record  = uint16 entryCount, entry*
//   entry   = uint16 tag, byte kind, (kind 0) item | (kind 1) group
//   item    = byte shift, uint16 valueCount, value*
//   value   = byte type, data: 1 uint8, 2 uint16, 3 uint32, 4 uint64, 5 double,
//             6 string (int32 length + UTF-8 bytes), 7 raw (int32 length + bytes)
//   group   = int32 recordCount, record*
// New business fields need no change here: a sender sets any tag, a reader asks for it by tag.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace h5sdkCSharp
{
    /// <summary>Tag and function numbers the SDK and the quote server agree on.</summary>
    internal static class H5Wire
    {
        public const int TagBizId = 1, TagPacketType = 3, TagFunctionId = 5, TagErrorNo = 19, TagErrorInfo = 20,
            TagBatchNo = 21, TagSyncNo = 22, TagTimeStamps = 52, TagTracks = 100;
        public const int Request = 0, Answer = 1, Push = 4, BizProto = 3;
        public const int MsgLogin = 1001, MsgLogout = 1002, MsgHeartbeat = 1003, MsgServerInfo = 1004,
            MsgRegister = 1005, MsgBatch = 1006, MsgPushUserAuth = 1009;
        public const int TagUserName = 20001, TagPassword = 20002, TagSdkVersion = 20005, TagCurrOnlineCount = 20009, TagMaxOnlineCount = 20010,
            TagToken = 20051, TagBatchGroup = 20055, TagOriginalData = 96, TagPhone = 20073,
            TagAppKey = 20124, TagAuthString = 1095, TagServerName = 20007, TagServerTime = 20008, TagFieldId = 20069;
        // Tags of this stand-in's own (29xxx), not in the product's tag table.
        public const int TagAppSecret = 29001, TagAuthId = 29002, TagImei = 29003, TagEmail = 29004,
            TagFieldGroup = 29010, TagFunctionGroup = 29011, TagName = 29012, TagType = 29013, TagFuncId = 29014,
            TagNote = 29016;
        public const int TypeInt8 = 1, TypeInt16 = 2, TypeInt32 = 3, TypeInt64 = 4, TypeDouble = 5, TypeString = 6, TypeRaw = 7;
        public static readonly int[] HeadTags = { TagBizId, TagPacketType, TagFunctionId, 7, 8, TagErrorNo, TagErrorInfo, TagBatchNo, TagSyncNo, 23, TagTimeStamps, TagTracks };
    }

    /// <summary>One tag's values. Got from a record before it is set, it joins that record on its first set.</summary>
    internal sealed class H5Item
    {
        public readonly List<object> Values = new List<object>();
        public int Shift;
        public int Cursor;
        private H5Record _pending;
        private int _pendingTag;

        public H5Item() { }
        internal H5Item(H5Record owner, int tag) { _pending = owner; _pendingTag = tag; }

        public void Set(int index, object value)
        {
            if (_pending != null) { _pending.Entries.Add(new KeyValuePair<int, object>(_pendingTag, this)); _pending = null; }
            while (Values.Count <= index) Values.Add(null);
            Values[index] = value;
        }

        public void Add(object value) { Set(Values.Count, value); }

        public object Get(int index) { return index >= 0 && index < Values.Count ? Values[index] : null; }

        public ulong GetUInt64(int index)
        {
            object v = Get(index);
            switch (v)
            {
                case byte b: return b;
                case ushort s: return s;
                case uint i: return i;
                case ulong l: return l;
                case double d: return unchecked((ulong)(long)d);
                case string t: ulong.TryParse(t, out ulong r); return r;
                default: return 0;
            }
        }

        public double GetDouble(int index)
        {
            object v = Get(index);
            if (v is double d) return d;
            if (v is string t) { double.TryParse(t, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double r); return r; }
            return GetUInt64(index);
        }

        public string GetString(int index)
        {
            object v = Get(index);
            if (v == null) return null;
            if (v is string s) return s;
            if (v is byte[] raw) return Encoding.UTF8.GetString(raw);
            if (v is double d) return d.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return GetUInt64(index).ToString();
        }

        public byte[] GetRaw(int index)
        {
            object v = Get(index);
            return v == null ? null : v as byte[] ?? Encoding.UTF8.GetBytes(GetString(index));
        }

        public static int TypeOf(object v)
        {
            switch (v)
            {
                case byte _: return H5Wire.TypeInt8;
                case ushort _: return H5Wire.TypeInt16;
                case uint _: return H5Wire.TypeInt32;
                case ulong _: return H5Wire.TypeInt64;
                case double _: return H5Wire.TypeDouble;
                case string _: return H5Wire.TypeString;
                case byte[] _: return H5Wire.TypeRaw;
                default: return 0;
            }
        }

        public H5Item Copy()
        {
            H5Item copy = new H5Item { Shift = Shift };
            foreach (object v in Values) copy.Values.Add(v is byte[] raw ? (byte[])raw.Clone() : v);
            return copy;
        }
    }

    internal sealed class H5Group
    {
        public readonly List<H5Record> Records = new List<H5Record>();

        public H5Record AddRecord() { H5Record r = new H5Record(); Records.Add(r); return r; }
    }

    /// <summary>Ordered tag entries: H5Item or H5Group values.</summary>
    internal sealed class H5Record
    {
        public readonly List<KeyValuePair<int, object>> Entries = new List<KeyValuePair<int, object>>();
        public int Cursor;

        public object Find(int tag)
        {
            foreach (var e in Entries) if (e.Key == tag) return e.Value;
            return null;
        }

        /// <summary>The tag's item; an absent tag gives an empty item that joins this record when set.</summary>
        public H5Item Item(int tag) { return Find(tag) as H5Item ?? new H5Item(this, tag); }

        public H5Group Group(int tag) { return Find(tag) as H5Group; }

        public H5Group SetGroup(int tag)
        {
            H5Group g = new H5Group();
            Entries.Add(new KeyValuePair<int, object>(tag, g));
            return g;
        }

        public bool Remove(int tag) { return Entries.RemoveAll(e => e.Key == tag) > 0; }

        public void Set(int tag, object value) { Remove(tag); Item(tag).Set(0, value); }

        public void CopyFrom(H5Record other)
        {
            foreach (var e in other.Entries) Entries.Add(new KeyValuePair<int, object>(e.Key, CopyEntry(e.Value)));
        }

        public H5Record Copy() { H5Record r = new H5Record(); r.CopyFrom(this); return r; }

        private static object CopyEntry(object v)
        {
            if (v is H5Item item) return item.Copy();
            H5Group copy = new H5Group();
            foreach (H5Record r in ((H5Group)v).Records) copy.Records.Add(r.Copy());
            return copy;
        }

        public void Write(BinaryWriter w)
        {
            w.Write((ushort)Entries.Count);
            foreach (var e in Entries)
            {
                w.Write((ushort)e.Key);
                if (e.Value is H5Item item)
                {
                    w.Write((byte)0);
                    w.Write((byte)item.Shift);
                    w.Write((ushort)item.Values.Count);
                    foreach (object v in item.Values) WriteValue(w, v);
                }
                else
                {
                    H5Group g = (H5Group)e.Value;
                    w.Write((byte)1);
                    w.Write(g.Records.Count);
                    foreach (H5Record r in g.Records) r.Write(w);
                }
            }
        }

        private static void WriteValue(BinaryWriter w, object v)
        {
            w.Write((byte)H5Item.TypeOf(v));
            switch (v)
            {
                case byte b: w.Write(b); break;
                case ushort s: w.Write(s); break;
                case uint i: w.Write(i); break;
                case ulong l: w.Write(l); break;
                case double d: w.Write(d); break;
                case string t: byte[] bytes = Encoding.UTF8.GetBytes(t); w.Write(bytes.Length); w.Write(bytes); break;
                case byte[] raw: w.Write(raw.Length); w.Write(raw); break;
            }
        }

        public static H5Record Read(BinaryReader r)
        {
            H5Record rec = new H5Record();
            int count = r.ReadUInt16();
            for (int i = 0; i < count; i++)
            {
                int tag = r.ReadUInt16();
                if (r.ReadByte() == 0)
                {
                    H5Item item = new H5Item { Shift = r.ReadByte() };
                    int n = r.ReadUInt16();
                    for (int j = 0; j < n; j++) item.Values.Add(ReadValue(r));
                    rec.Entries.Add(new KeyValuePair<int, object>(tag, item));
                }
                else
                {
                    H5Group g = new H5Group();
                    int n = r.ReadInt32();
                    for (int j = 0; j < n; j++) g.Records.Add(Read(r));
                    rec.Entries.Add(new KeyValuePair<int, object>(tag, g));
                }
            }
            return rec;
        }

        private static object ReadValue(BinaryReader r)
        {
            switch (r.ReadByte())
            {
                case H5Wire.TypeInt8: return r.ReadByte();
                case H5Wire.TypeInt16: return r.ReadUInt16();
                case H5Wire.TypeInt32: return r.ReadUInt32();
                case H5Wire.TypeInt64: return r.ReadUInt64();
                case H5Wire.TypeDouble: return r.ReadDouble();
                case H5Wire.TypeString: return Encoding.UTF8.GetString(r.ReadBytes(r.ReadInt32()));
                case H5Wire.TypeRaw: return r.ReadBytes(r.ReadInt32());
                default: return null;
            }
        }
    }

    /// <summary>A message: head record (ids, errors, numbers) and body record (business fields).</summary>
    internal sealed class H5Message
    {
        public H5Record Head = new H5Record();
        public H5Record Body = new H5Record();
        public string LastError = "";

        public H5Message() { }

        public H5Message(int bizId, int functionId, int packetType)
        {
            BizId = (uint)bizId; FunctionId = (uint)functionId; PacketType = (uint)packetType;
        }

        private uint HeadInt(int tag) { return (uint)Head.Item(tag).GetUInt64(0); }

        public uint BizId { get { return HeadInt(H5Wire.TagBizId); } set { Head.Set(H5Wire.TagBizId, value); } }
        public uint FunctionId { get { return HeadInt(H5Wire.TagFunctionId); } set { Head.Set(H5Wire.TagFunctionId, value); } }
        public uint PacketType { get { return HeadInt(H5Wire.TagPacketType); } set { Head.Set(H5Wire.TagPacketType, value); } }
        public uint SyncNo { get { return HeadInt(H5Wire.TagSyncNo); } set { Head.Set(H5Wire.TagSyncNo, value); } }
        public uint ErrorNo { get { return HeadInt(H5Wire.TagErrorNo); } }
        public string ErrorInfo { get { return Head.Item(H5Wire.TagErrorInfo).GetString(0); } }

        public void SetError(int errorNo, string errorInfo)
        {
            Head.Set(H5Wire.TagErrorNo, (uint)errorNo);
            Head.Set(H5Wire.TagErrorInfo, errorInfo ?? "");
        }

        /// <summary>The record a message-level tag lives in: head tags in the head, all others in the body.</summary>
        public H5Record RecordOf(int tag) { return Array.IndexOf(H5Wire.HeadTags, tag) >= 0 ? Head : Body; }

        /// <summary>The answer to this request: same ids and sync number, packet type answer, no error.</summary>
        public H5Message CreateAnswer()
        {
            H5Message ans = new H5Message((int)BizId, (int)FunctionId, H5Wire.Answer);
            if (Head.Find(H5Wire.TagSyncNo) != null) ans.SyncNo = SyncNo;
            if (Head.Find(H5Wire.TagBatchNo) != null) ans.Head.Set(H5Wire.TagBatchNo, HeadInt(H5Wire.TagBatchNo));
            ans.SetError(0, "");
            return ans;
        }

        public H5Message Copy() { return new H5Message { Head = Head.Copy(), Body = Body.Copy() }; }

        public byte[] Encode()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            Head.Write(w);
            Body.Write(w);
            return ms.ToArray();
        }

        public static H5Message Decode(byte[] payload, int length)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(payload, 0, length));
            return new H5Message { Head = H5Record.Read(r), Body = H5Record.Read(r) };
        }

        /// <summary>Writes one frame: payload length, then the payload.</summary>
        public void WriteFrame(Stream stream)
        {
            byte[] payload = Encode();
            byte[] frame = new byte[payload.Length + 4];
            BitConverter.GetBytes(payload.Length).CopyTo(frame, 0);
            payload.CopyTo(frame, 4);
            lock (stream) stream.Write(frame, 0, frame.Length);
        }

        /// <summary>Reads one frame; null when the peer closed the connection.</summary>
        public static H5Message ReadFrame(Stream stream)
        {
            byte[] len = ReadExactly(stream, 4);
            if (len == null) return null;
            int n = BitConverter.ToInt32(len, 0);
            byte[] payload = ReadExactly(stream, n);
            return payload == null ? null : Decode(payload, n);
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buf = new byte[count];
            int got = 0;
            while (got < count)
            {
                int n = stream.Read(buf, got, count - got);
                if (n <= 0) return null;
                got += n;
            }
            return buf;
        }
    }
}
