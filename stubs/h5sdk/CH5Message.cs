// Stand-in for the native halves of the quote SDK's message wrappers (CH5IHsCommMessage, CH5IRecord,
// CH5IGroup, CH5IHsCommTagItem, CH5IBizResultSet, CH5AnsBatch, CH5IHsComMessageFactory and the
// answer infos). Each works on the managed message model of H5Message.cs through its handle.
using System;
using System.Collections.Generic;

namespace h5sdkCSharp
{
    public unsafe partial class CH5IHsCommMessage
    {
        internal CH5IHsCommMessage(H5Message message) : this(H5Handle.New<IHsCommMessage>(message)) { }

        ~CH5IHsCommMessage() { Dispose(false); }

        protected virtual void Dispose(bool disposing)
        {
            H5Handle.Free(m_HsCommMessage);
            m_HsCommMessage = null;
        }

        /// <summary>The message; an unbound wrapper gets a new empty one.</summary>
        internal H5Message M
        {
            get
            {
                if (m_HsCommMessage == null) m_HsCommMessage = H5Handle.New<IHsCommMessage>(new H5Message());
                return (H5Message)H5Handle.Target(m_HsCommMessage);
            }
        }

        public int GetFunction() { return (int)M.FunctionId; }
        public void SetFunction(uint value) { M.FunctionId = value; }
        public int GetPacketType() { return (int)M.PacketType; }
        public void SetPacketType(uint value) { M.PacketType = value; }
        public int GetBizID() { return (int)M.BizId; }
        public void SetBizID(uint value) { M.BizId = value; }

        public CH5IHsCommTagItem GetItem(int fieldTag) { return new CH5IHsCommTagItem(M.RecordOf(fieldTag).Item(fieldTag)); }

        public CH5IBizResultSet GetBizResultSet(int fieldTag)
        {
            H5Group g = M.Body.Group(fieldTag);
            return g == null ? null : new CH5IBizResultSet(g);
        }

        public int IsExist(int fieldTag) { return M.RecordOf(fieldTag).Find(fieldTag) != null ? 1 : 0; }

        public int RemoveTag(int fieldTag) { return Fail(M.RecordOf(fieldTag).Remove(fieldTag), "tag " + fieldTag + " not found"); }

        public CH5IGroup SetGroup(int groupTag) { return new CH5IGroup(M.Body.SetGroup(groupTag)); }

        public CH5IGroup GetGroup(int groupTag)
        {
            H5Group g = M.Body.Group(groupTag);
            return g == null ? null : new CH5IGroup(g);
        }

        /// <summary>Decodes a buffer made by GetBuffer into this message.</summary>
        public int SetBuffer(byte[] buffer, int length)
        {
            try
            {
                H5Message decoded = H5Message.Decode(buffer, length);
                M.Head = decoded.Head;
                M.Body = decoded.Body;
                return 0;
            }
            catch (Exception ex)
            {
                return Fail(false, "bad message buffer: " + ex.Message);
            }
        }

        public byte[] GetBuffer() { return M.Encode(); }

        public int AddTimeStamp(string timeStamp) { M.Head.Item(H5Wire.TagTimeStamps).Add(timeStamp); return 0; }

        /// <summary>At most 32 tracks of up to 31 characters are kept; others are dropped.</summary>
        public int AddTrack(string track)
        {
            H5Item tracks = M.Head.Item(H5Wire.TagTracks);
            if (track != null && track.Length <= 31 && tracks.Values.Count < 32) tracks.Add(track);
            return 0;
        }

        public int AddIntTrack(int track)
        {
            H5Item tracks = M.Head.Item(H5Wire.TagTracks);
            if (tracks.Values.Count < 32) tracks.Add((uint)track);
            return 0;
        }

        public CH5IRecord GetHead() { return new CH5IRecord(M.Head); }
        public CH5IRecord GetBody() { return new CH5IRecord(M.Body); }
        public CH5IHsCommMessage Clone() { return new CH5IHsCommMessage(M.Copy()); }

        /// <summary>A new message with this one's head (ids, numbers) and an empty body.</summary>
        public CH5IHsCommMessage Duplicate() { return new CH5IHsCommMessage(new H5Message { Head = M.Head.Copy() }); }

        public int CopyFrom(CH5IHsCommMessage other)
        {
            M.Body.CopyFrom(other.M.Body);
            return 0;
        }

        public void Clear()
        {
            if (m_HsCommMessage == null) return;
            M.Head.Entries.Clear();
            M.Body.Entries.Clear();
        }

        public string GetLastErrInfo() { return M.LastError; }

        private int Fail(bool ok, string error)
        {
            if (ok) return 0;
            M.LastError = error;
            return Module1.ErrParam;
        }
    }

    public unsafe partial class CH5IRecord
    {
        internal CH5IRecord(H5Record record) { m_Record = H5Handle.New<IRecord>(record); }

        ~CH5IRecord() { Dispose(false); }

        protected virtual void Dispose(bool disposing)
        {
            H5Handle.Free(m_Record);
            m_Record = null;
        }

        private H5Record R { get { return (H5Record)H5Handle.Target(m_Record); } }

        public CH5IHsCommTagItem GetItem(int fieldTag) { return new CH5IHsCommTagItem(R.Item(fieldTag)); }

        public CH5IGroup GetGroup(int groupTag)
        {
            H5Group g = R.Group(groupTag);
            return g == null ? null : new CH5IGroup(g);
        }

        public CH5IGroup SetGroup(int groupTag) { return new CH5IGroup(R.SetGroup(groupTag)); }
        public int GetShift(int fieldTag) { return R.Item(fieldTag).Shift; }
        public void BeginTourEx() { R.Cursor = 0; }

        /// <summary>The next entry of the tour: an item, or (null and isGroup set) a group bound into group.</summary>
        public CH5IHsCommTagItem GetTagEx(ushort* tagId, bool* isGroup, CH5IGroup group)
        {
            *isGroup = false;
            if (R.Cursor >= R.Entries.Count) return null;
            KeyValuePair<int, object> e = R.Entries[R.Cursor++];
            *tagId = (ushort)e.Key;
            if (e.Value is H5Item item) return new CH5IHsCommTagItem(item);
            *isGroup = true;
            group.Bind((H5Group)e.Value);
            return null;
        }

        public int RemoveTag(int fieldTag) { return R.Find(fieldTag) is H5Item && R.Remove(fieldTag) ? 0 : Module1.ErrParam; }
        public int RemoveGroup(int groupTag) { return R.Find(groupTag) is H5Group && R.Remove(groupTag) ? 0 : Module1.ErrParam; }
        public bool IsDouble(int fieldTag) { return R.Item(fieldTag).Get(0) is double; }
        public bool IsExist(int fieldTag) { return R.Find(fieldTag) != null; }
        public bool IsExistPure(int fieldTag) { return R.Find(fieldTag) is H5Item; }
        public bool IsExistSequence(int groupTag) { return R.Find(groupTag) is H5Group; }

        public int CopyFrom(CH5IRecord other)
        {
            R.CopyFrom(other.R);
            return 0;
        }
    }

    public unsafe partial class CH5IGroup
    {
        internal CH5IGroup(H5Group group) { Bind(group); }

        ~CH5IGroup() { Dispose(false); }

        protected virtual void Dispose(bool disposing)
        {
            H5Handle.Free(m_Group);
            m_Group = null;
        }

        internal void Bind(H5Group group)
        {
            H5Handle.Free(m_Group);
            m_Group = H5Handle.New<IGroup>(group);
        }

        private H5Group G { get { return (H5Group)H5Handle.Target(m_Group); } }

        public int GetRecordCount() { return G.Records.Count; }

        public CH5IRecord GetRecord(int index)
        {
            return index >= 0 && index < G.Records.Count ? new CH5IRecord(G.Records[index]) : null;
        }

        public CH5IRecord AddRecord() { return new CH5IRecord(G.AddRecord()); }

        public int AddRecords(int count)
        {
            if (count < 0) return Module1.ErrParam;
            for (int i = 0; i < count; i++) G.AddRecord();
            return 0;
        }
    }

    public unsafe partial class CH5IHsCommTagItem
    {
        internal CH5IHsCommTagItem(H5Item item) { m_HsCommTagItem = H5Handle.New<IHsCommTagItem>(item); }

        ~CH5IHsCommTagItem() { Dispose(false); }

        protected virtual void Dispose(bool disposing)
        {
            H5Handle.Free(m_HsCommTagItem);
            m_HsCommTagItem = null;
        }

        private H5Item I { get { return (H5Item)H5Handle.Target(m_HsCommTagItem); } }

        public int GetCount() { return I.Values.Count; }
        public int GetShift() { return I.Shift; }
        public bool IsDouble() { return I.Get(0) is double; }
        public byte GetInt8(int index) { return (byte)I.GetUInt64(index); }
        public ushort GetInt16(int index) { return (ushort)I.GetUInt64(index); }
        public uint GetInt32(int index) { return (uint)I.GetUInt64(index); }
        public ulong GetInt64(int index) { return I.GetUInt64(index); }
        public double GetDouble(int index) { return I.GetDouble(index); }
        public byte[] GetRawData(int index) { return I.GetRaw(index); }
        public int GetRawDataLen(int index) { byte[] raw = I.GetRaw(index); return raw == null ? 0 : raw.Length; }
        public void SetInt8(byte value, int index) { I.Set(index, value); }
        public void SetInt16(ushort value, int index) { I.Set(index, value); }
        public void SetInt32(uint value, int index) { I.Set(index, value); }
        public void SetInt64(ulong value, int index) { I.Set(index, value); }
        public void SetDouble(double value, int index) { I.Set(index, value); }
        public void SetString(string value, int index) { I.Set(index, value ?? ""); }

        public void SetRawData(byte[] value, int length, int index)
        {
            byte[] copy = new byte[length];
            Array.Copy(value, copy, length);
            I.Set(index, copy);
        }

        public int First() { I.Cursor = 0; return I.Values.Count > 0 ? 1 : 0; }
        public int Next() { return ++I.Cursor < I.Values.Count ? 1 : 0; }
        public void SetIPV4(string value) { SetString(value, 0); }
        public void SetIPV6(string value) { SetString(value, 0); }
        public void SetMac(string value) { SetString(value, 0); }
        public string GetIPV4() { return I.GetString(0); }
        public string GetIPV6() { return I.GetString(0); }
        public string GetMac() { return I.GetString(0); }
        public bool IsExist(int index) { return I.Get(index) != null; }
        public int GetValueType(int index) { return H5Item.TypeOf(I.Get(index)); }
    }

    /// <summary>A cursor over the records of a body group, one line per record.</summary>
    internal sealed class ResultSetCore
    {
        public H5Group Group;
        public int Line;
        public int Tag;
        public H5Record Current { get { return Line < Group.Records.Count ? Group.Records[Line] : null; } }
    }

    public unsafe partial class CH5IBizResultSet
    {
        internal CH5IBizResultSet(H5Group group) { m_BizResultSet = H5Handle.New<IBizResultSet>(new ResultSetCore { Group = group }); }

        ~CH5IBizResultSet() { Dispose(false); }

        protected virtual void Dispose(bool disposing)
        {
            H5Handle.Free(m_BizResultSet);
            m_BizResultSet = null;
        }

        private ResultSetCore S { get { return (ResultSetCore)H5Handle.Target(m_BizResultSet); } }

        public int IsEmpty() { return S.Group.Records.Count == 0 ? 1 : 0; }
        public int IsEOF() { return S.Current == null ? 1 : 0; }
        public int GetLines() { return S.Group.Records.Count; }

        public CH5IHsCommTagItem GetItem(int fieldTag)
        {
            H5Record line = S.Current;
            return line == null ? null : new CH5IHsCommTagItem(line.Item(fieldTag));
        }

        public int Next()
        {
            S.Line++;
            S.Tag = 0;
            return S.Current != null ? 1 : 0;
        }

        public int IsExist(int fieldTag) { return S.Current != null && S.Current.Find(fieldTag) != null ? 1 : 0; }

        public void BeginTour()
        {
            S.Line = 0;
            S.Tag = 0;
        }

        /// <summary>The next plain item of the current line, with its tag.</summary>
        public CH5IHsCommTagItem GetPureTag(ushort* tagId)
        {
            H5Record line = S.Current;
            while (line != null && S.Tag < line.Entries.Count)
            {
                KeyValuePair<int, object> e = line.Entries[S.Tag++];
                if (e.Value is H5Item item)
                {
                    *tagId = (ushort)e.Key;
                    return new CH5IHsCommTagItem(item);
                }
            }
            return null;
        }
    }

    public unsafe partial class CH5AnsBatch
    {
        internal CH5AnsBatch(List<H5Message> answers) : this(H5Handle.New<AnsBatch>(answers)) { }

        private List<H5Message> Answers { get { return (List<H5Message>)H5Handle.Target(m_pSelf); } }

        public int GetMessageCount() { return Answers.Count; }

        public CH5IHsCommMessage GetMessage(int index)
        {
            return index >= 0 && index < Answers.Count ? new CH5IHsCommMessage(Answers[index]) : null;
        }
    }

    /// <summary>
    /// Field and function descriptions come from the template the quote server sends in its answer to
    /// the SDK login (body groups of field and function records).
    /// </summary>
    public unsafe partial class CH5IHsComMessageFactory
    {
        internal CH5IHsComMessageFactory(H5Message template) { m_lpMsgFactory = H5Handle.New<IHsComMessageFactory>(template); }

        ~CH5IHsComMessageFactory() { Dispose(false); }

        protected virtual void Dispose(bool disposing)
        {
            H5Handle.Free(m_lpMsgFactory);
            m_lpMsgFactory = null;
        }

        private H5Record Find(int groupTag, Func<H5Record, bool> match)
        {
            H5Group g = ((H5Message)H5Handle.Target(m_lpMsgFactory)).Body.Group(groupTag);
            if (g == null) return null;
            foreach (H5Record r in g.Records) if (match(r)) return r;
            return null;
        }

        private H5Record Field(int fieldId) { return Find(H5Wire.TagFieldGroup, r => (int)r.Item(H5Wire.TagFieldId).GetUInt64(0) == fieldId); }
        private H5Record Function(int funcId) { return Find(H5Wire.TagFunctionGroup, r => (int)r.Item(H5Wire.TagFuncId).GetUInt64(0) == funcId); }

        public CH5IHsCommMessage GetESBMsg() { return new CH5IHsCommMessage(new H5Message()); }

        public string GetFieldNameByID(int fieldId, int bizModulId)
        {
            H5Record r = Field(fieldId);
            return r == null ? null : r.Item(H5Wire.TagName).GetString(0);
        }

        public int GetFieldIDByName(string fieldName, int bizModulId)
        {
            H5Record r = Find(H5Wire.TagFieldGroup, x => x.Item(H5Wire.TagName).GetString(0) == fieldName);
            return r == null ? -1 : (int)r.Item(H5Wire.TagFieldId).GetUInt64(0);
        }

        public int GetFieldType(int bizModulId, int tagId) { return GetElementType(bizModulId, tagId, 0); }

        public int GetElementType(int bizModulId, int tagId, int index)
        {
            H5Record r = Field(tagId);
            return r == null || r.Item(H5Wire.TagType).Get(index) == null ? -1 : (int)r.Item(H5Wire.TagType).GetUInt64(index);
        }

        public string GetFuncNameByID(int funcId, int packetType, int bizModulId)
        {
            H5Record r = Function(funcId);
            return r == null ? null : r.Item(H5Wire.TagName).GetString(0);
        }

        public string GetFuncNote(int funcId, int packetType, int bizModulId)
        {
            H5Record r = Function(funcId);
            return r == null ? null : r.Item(H5Wire.TagNote).GetString(0);
        }
    }

    /// <summary>What a login or register answer carried.</summary>
    internal sealed class AnswerCore
    {
        public string UserName, Password, Token, AuthId, AuthString, Result, Error;
    }

    public unsafe partial class CH5LoginAnsInfo
    {
        ~CH5LoginAnsInfo() { Dispose(false); }

        protected virtual void Dispose(bool disposing)
        {
            H5Handle.Free(m_pSelf);
            m_pSelf = null;
        }

        private AnswerCore A { get { return (AnswerCore)H5Handle.Target(m_pSelf); } }

        public string GetUserName() { return A.UserName; }
        public string GetToken() { return A.Token; }
        public string GetAuthId() { return A.AuthId; }
        public string GetAuthString() { return A.AuthString; }
        public string GetResult() { return A.Result; }
        public string GetError() { return A.Error; }
    }

    public unsafe partial class CH5RegisterAnsInfo
    {
        ~CH5RegisterAnsInfo() { Dispose(false); }

        protected virtual void Dispose(bool disposing)
        {
            H5Handle.Free(m_pSelf);
            m_pSelf = null;
        }

        private AnswerCore A { get { return (AnswerCore)H5Handle.Target(m_pSelf); } }

        public string GetUserName() { return A.UserName; }
        public string GetPassword() { return A.Password; }
        public string GetResult() { return A.Result; }
        public string GetError() { return A.Error; }
    }

    public unsafe partial class CH5ChangeAnsInfo
    {
        protected virtual void Dispose(bool disposing)
        {
            H5Handle.Free(m_pSelf);
            m_pSelf = null;
        }
    }
}
