/*
 * Models a tree of blocks. Each BlockInfo carries its name, level, codes and market, a list of
 * child BlockInfo nodes and a list of BlockMber member records, so the tree can be walked through
 * Children at any depth.
 */
using System.Collections.Generic;

namespace COM.Model
{
    public class BlockInfo
    {
        /// <summary>
        /// Both lists start empty, so callers can Add to them right after construction without a
        /// null check; assigning null through the public setters removes that guarantee.
        /// </summary>
        public BlockInfo()
        {
            this.Children = new List<BlockInfo>();
            this.MemChildren = new List<BlockMber>();
        }
        /// <summary>
        /// 用于保存同级板块信息
        /// </summary>
        public List<BlockInfo> Children
        {
            get;
            set;
        }
        public List<BlockMber> MemChildren
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public int Level { get; set; }
        public string Pcode { get; set; }
        public string Code { get; set; }
        public string Market { get; set; }
    }

    /// <summary>
    /// A flat member record of three strings with no validation or defaults; each starts as null
    /// until set.
    /// </summary>
    public class BlockMber
    {
       public string marketCode{get;set;}

       public string typeCode { get; set; }

       public string code { get; set; }
    }
}
