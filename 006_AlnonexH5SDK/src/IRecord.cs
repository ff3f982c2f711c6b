/*
 * Declares a disposable record of fields and groups addressed by integer tag, with getters,
 * setters, removal and existence checks. GetTag returns an item while reporting its tag id,
 * whether it is a group, and the group through out parameters.
 */
using System;
using static Alnonex.H5.SDK.H5SDK;

namespace Alnonex.H5.SDK
{
    public interface IRecord : IDisposable
    {
        IHsCommTagItem GetItem(int fieldTag);

        IGroup GetGroup(int groupTag);

        int GetShift(int fieldTag);
        
        void BeginTour();

        IHsCommTagItem GetTag(out int tagID, out bool isGroup, out IGroup group);

        IGroup SetGroup(int groupTag);

        void RemoveTag(int fieldTag);

        void RemoveGroup(int groupTag);

        bool IsDouble(int fieldTag);

        bool IsExist(int fieldTag);

        bool IsExistPure(int fieldTag);

        bool IsExistSequence( int groupTag );
    
        void CopyFrom(IRecord record);
    }
}
