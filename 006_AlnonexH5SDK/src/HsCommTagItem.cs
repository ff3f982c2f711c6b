using System;
using System.Linq;
using System.Text;
using h5sdkCSharp;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// Tag的实现类
    /// </summary>
    class HsCommTagItem : IHsCommTagItem, IDisposable
    {
        /// <summary>
        /// Wraps one native tag. An item can hold several members, addressed by index.
        /// </summary>
        private CH5IHsCommTagItem _mgrHsCommTagItem;
        internal HsCommTagItem(CH5IHsCommTagItem mgrHsCommTagItem)
        {
            _mgrHsCommTagItem = mgrHsCommTagItem;
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        public void Dispose()
        {
            _mgrHsCommTagItem.Dispose();
        }

        /// <summary>
        /// 获取成员数量(根据模板配置确定，多个成员用逗号分隔)
        /// </summary>
        public int Count
        {
            // The member count comes from the template configuration, not from the values that
            // were set.
            get
            {
                return _mgrHsCommTagItem.GetCount();
            }
        }

        /// <summary>
        /// 获取小数点位数
        /// </summary>
        public int Shift
        {
            get
            {
                // The number of decimal places from the template, for reading scaled integer
                // values.
                return _mgrHsCommTagItem.GetShift();
            }
        }

        /// <summary>
        /// 判断是不是Double类型
        /// </summary>
        public bool IsDouble
        {
            get 
            {
                return _mgrHsCommTagItem.IsDouble();
            }
        }

        /// <summary>
        /// 取得Tag值（无符号1字节整型）
        /// </summary>
        /// <param name="index">数组的位置</param>
        /// <returns></returns>
        public byte GetInt8(int index)
        {
            return _mgrHsCommTagItem.GetInt8(index);
        }

        /// <summary>
        /// 取得Tag值（无符号2字节整型）
        /// </summary>
        /// <param name="index">数组的位置</param>
        /// <returns></returns>
        public ushort GetInt16(int index)
        {
            return _mgrHsCommTagItem.GetInt16(index);
        }


        /// <summary>
        /// 取得Tag值（无符号4字节整型）
        /// </summary>
        /// <param name="index">数组的位置</param>
        /// <returns></returns>
        public uint GetInt32(int index)
        {
            // The value is unsigned. Signed data has to be reinterpreted by the caller.
            return _mgrHsCommTagItem.GetInt32(index);
        }

        /// <summary>
        /// 取得Tag值（无符号8字节整型）
        /// </summary>
        /// <param name="index">数组的位置</param>
        /// <returns></returns>
        public ulong GetInt64(int index)
        {
            return _mgrHsCommTagItem.GetInt64(index);
        }

        /// <summary>
        /// 取得Tag值（双精度浮点数）
        /// </summary>
        /// <param name="index">数组的位置</param>
        /// <returns></returns>
        public double GetDouble(int index)
        {
            return _mgrHsCommTagItem.GetDouble(index);
        }

        /// <summary>
        /// 取得Tag值（非转义字符型字符串）
        /// </summary>
        /// <param name="index">数组的位置</param>
        /// <returns></returns>
        public string GetString(int index)
        {
            return _mgrHsCommTagItem.GetString(index);
        }


        /// <summary>
        /// 获得原始数据长度
        /// </summary>
        /// <param name="index">数组的位置</param>
        /// <returns></returns>
        public int GetRawDataLen(int index)
        {
            return _mgrHsCommTagItem.GetRawDataLen(index);
        }

        /// <summary>
        /// 取得Tag值（原始数据）
        /// </summary>
        /// <param name="index">数组的位置</param>
        /// <returns></returns>
        public byte[] GetRawData(int index)
        {
            return _mgrHsCommTagItem.GetRawData(index);
        }


        /// <summary>
        /// 设置Tag值（无符号1字节整型）
        /// </summary>
        /// <param name="value"></param>
        /// <param name="index">数组的位置</param>
        public void SetInt8(byte value, int index)
        {
            _mgrHsCommTagItem.SetInt8(value, index);
        }

        /// <summary>
        /// 设置Tag值（无符号2字节整型）
        /// </summary>
        /// <param name="value"></param>
        /// <param name="index">数组的位置</param>
        public void SetInt16(ushort value, int index)
        {
            _mgrHsCommTagItem.SetInt16(value, index);
        }

        /// <summary>
        /// 设置Tag值（无符号4字节整型）
        /// </summary>
        /// <param name="value"></param>
        /// <param name="index">数组的位置</param>
        public void SetInt32(uint value, int index)
        {
            _mgrHsCommTagItem.SetInt32(value, index);
        }

        /// <summary>
        /// 设置Tag值（无符号8字节整型）
        /// </summary>
        /// <param name="value"></param>
        /// <param name="index">数组的位置</param>
        public void SetInt64(ulong value, int index)
        {
            _mgrHsCommTagItem.SetInt64(value, index);
        }

        /// <summary>
        /// 设置Tag值（双精度浮点数）
        /// </summary>
        /// <param name="value"></param>
        /// <param name="index">数组的位置</param>
        public void SetDouble(double value, int index)
        {
            _mgrHsCommTagItem.SetDouble(value, index);
        }

        /// <summary>
        /// 设置Tag值（非转义字符型字符串）
        /// </summary>
        /// <param name="value"></param>
        /// <param name="index">数组的位置</param>
        public void SetString(string value, int index)
        {
            _mgrHsCommTagItem.SetString(value, index);
        }

        /// <summary>
        /// 设置Tag值（原始数据）
        /// </summary>
        /// <param name="value"></param>
        /// <param name="index">数组的位置</param>
        public void SetRawData(byte[] value, int index)
        {
            // A null array throws NullReferenceException at value.Length. The whole array is
            // passed with its full length.
            _mgrHsCommTagItem.SetRawData(value, value.Length, index);
        }
	
	

        /// <summary>
        /// 将指针移动到Tag的第一个成员
        /// </summary>
        /// <returns></returns>
        public bool First()
        {
            // Any nonzero native result means the pointer is now on a member.
            return (!(_mgrHsCommTagItem.First() == 0));
        }

	    /// <summary>
        /// 将指针移动到Tag的下一个成员
        /// </summary>
        /// <returns></returns>
        public bool Next()
        {
            // Returns false once there are no more members.
            return (!(_mgrHsCommTagItem.Next() == 0));
        }


        /// <summary>
        /// 设置IPV4(相当于SetString)
        /// </summary>
        /// <param name="value"></param>
        public void SetIPV4(string value)
        {
            _mgrHsCommTagItem.SetIPV4(value);
        }

        /// <summary>
        /// 设置IPV6(相当于SetString)
        /// </summary>
        /// <param name="value"></param>
        public void SetIPV6(string value)
        {
            _mgrHsCommTagItem.SetIPV6(value);
        }

        /// <summary>
        /// 设置MAC地址(相当于SetString)
        /// </summary>
        /// <param name="value"></param>
        public void SetMac(string value)
        {
            _mgrHsCommTagItem.SetMac(value);
        }

        /// <summary>
        /// 获取IPV4(相当于GetString)
        /// </summary>
        /// <returns></returns>
        public string GetIPV4()
        {
            return _mgrHsCommTagItem.GetIPV4();
        }

        /// <summary>
        /// 获取IPV6(相当于GetString)
        /// </summary>
        /// <returns></returns>
        public string GetIPV6()
        {
            return _mgrHsCommTagItem.GetIPV6();
        }

        /// <summary>
        /// 获取MAC地址(相当于GetString)
        /// </summary>
        /// <returns></returns>
        public string GetMac()
        {
            return _mgrHsCommTagItem.GetMac();
        }

        /// <summary>
        /// 取得成员数量(根据模板配置确定，多个成员用逗号分隔)
        /// </summary>
        /// <returns></returns>
        [Obsolete("建议使用Count属性获得数组内成员个数")]
        public int GetCount()
        {
            return _mgrHsCommTagItem.GetCount();
        }

        /// <summary>
        /// 取得小数点位数
        /// </summary>
        /// <returns></returns>
        [Obsolete("建议使用Shift属性获取在模板里定义的小数位数")]
        public int GetShift()
        {
            return _mgrHsCommTagItem.GetShift();
        }

        /// <summary>
        /// 判断某一个下标是否存在，因为预知下标的成员数量已经没有什么用处了
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool IsExist(int index)
        {
            // Checks one index directly, since the template member count does not show which
            // members are present.
            return _mgrHsCommTagItem.IsExist(index);
        }


        /// <summary>
        /// Returns the native type code of the member at this index.
        /// </summary>
        public int GetValueType(int index)
        { 
			return _mgrHsCommTagItem.GetValueType(index);
        }
    }
}
