/*
 * Exposes one tagged field value that may hold several elements: Count gives how many, and each
 * typed getter and setter takes an element index defaulting to 0, so single-value fields can
 * ignore it. Values are read and written as unsigned 8- to 64-bit integers, doubles, strings, raw
 * bytes, or IPv4, IPv6 and MAC text.
 */
using System;
using static Alnonex.H5.SDK.H5SDK;

namespace Alnonex.H5.SDK
{
    public interface IHsCommTagItem : IDisposable
    {
        int Count { get; }

        /// <summary>
        /// Decimal places defined for the value in the template, per the note on GetShift.
        /// </summary>
        int Shift { get; }

        bool IsDouble { get; }
        

        byte GetInt8(int index = 0 );

        ushort GetInt16(int index = 0);

        uint GetInt32(int index = 0);

        ulong GetInt64(int index = 0);

        double GetDouble(int index = 0);

        string GetString(int index = 0);

        int GetRawDataLen(int index = 0);

        byte[] GetRawData(int index = 0);
        
        void SetInt8(byte value , int index = 0 );
        
        void SetInt16(ushort value, int index = 0);
        
        void SetInt32(uint value, int index = 0);
        
        void SetInt64(ulong value, int index = 0);
        
        void SetDouble(double value, int index = 0);
        
        void SetString(string value, int index = 0);

        void SetRawData(byte[] value, int index = 0);

        bool First();

        bool Next();

        void SetIPV4(string value);

        void SetIPV6(string value);

        void SetMac(string value);


        string GetIPV4();

        string GetIPV6();

        string GetMac();

        /// <summary>
        /// The Obsolete attribute makes compilers warn at each call site and points to Count
        /// instead.
        /// </summary>
        [Obsolete("建议使用Count属性获得数组内成员个数")]
        int GetCount();

        /// <summary>
        /// Same warning at call sites, pointing to the Shift property.
        /// </summary>
        [Obsolete( "建议使用Shift属性获取在模板里定义的小数位数" )]
        int GetShift();

		bool IsExist(int index = 0);
        
        int GetValueType(int index = 0);

    }
}
