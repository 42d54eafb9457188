/*
 * Defines two protobuf-net contracts for stored records: a task header and a node of the group
 * tree that task headers are filed under. A header names its group by holding that group's Guid in
 * GroupID, and a group names its parent the same way through ParentGroupID, so the tree exists
 * only as matching Guids, not as nested objects. Each class keeps every value in a private field
 * behind a plain property, with an empty constructor for reading and a full constructor that sets
 * all stored fields. DITTaskHeader also acts as an IDocumentItem by exposing its own fields under
 * the Item names.
 */
using System;
using ProtoBuf;
using Selbera.Comm.Devices.APC2.Task.Serialization.XFerFunction;
using Selbera.Comm.Devices.APC2.Task.Types;
using Selbera.Comm.Data.Common;

namespace Selbera.Comm.Devices.APC2.Task.Serialization
{
    /// <summary>
    /// Stored header of one calibration task. The protobuf field numbers are the stored format.
    /// Changing or reusing a number breaks reading existing data, so new members need new, unused
    /// numbers.
    /// </summary>
    [ProtoContract]
    public class DITTaskHeader : IDocumentItem
    {
        /// <summary>
        /// protobuf-net reads and writes through the properties marked with ProtoMember, not
        /// through these backing fields, so any logic later added to a setter also runs during
        /// deserialization.
        /// </summary>
        private Guid _id;
        [ProtoMember(1)]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _name;
        [ProtoMember(2)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _sn;
        [ProtoMember(3)]
        public string SN
        {
            get { return _sn; }
            set { _sn = value; }
        }
        private string _note;
        [ProtoMember(4)]
        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }
        private string _owner;
        [ProtoMember(5)]
        public string Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        private string _location;
        [ProtoMember(6)]
        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }

        private string _model;
        [ProtoMember(7)]
        public string Model
        {
            get { return _model; }
            set { _model = value; }
        }

        private CreationFlag _creationFlag;
        [ProtoMember(8)]
        public CreationFlag CreationFlag
        {
            get { return _creationFlag; }
            set { _creationFlag = value; }
        }

        private InstrumentCategory _category;
        [ProtoMember(9)]
        public InstrumentCategory Category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// CreateTime and UpdateTime are independent stored values; no setter in this class changes
        /// UpdateTime when another field changes, so callers set it themselves.
        /// </summary>
        private DateTime _createTime;
        [ProtoMember(10)]
        public DateTime CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }
        private DateTime _updateTime;
        [ProtoMember(11)]
        public DateTime UpdateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; }
        }

        /// <summary>
        /// ResultCount is a plain stored number; this class does not count anything, so it stays
        /// correct only if the code that adds or removes results also updates it.
        /// </summary>
        private int _resultCount;
        [ProtoMember(12)]
        public int ResultCount
        {
            get { return _resultCount; }
            set { _resultCount = value; }
        }

        private Guid _groupID;
        /// <summary>
        /// Links the task to its DITGroup by that group's ID.
        /// </summary>
        [ProtoMember(13)]
        public Guid GroupID
        {
            get { return _groupID; }
            set { _groupID = value; }
        }

        /// <summary>
        /// SearchKey is stored exactly as given; nothing in this class derives it from Name, SN or
        /// the other fields, so it can fall out of step with them.
        /// </summary>
        private string _searchKey;
        [ProtoMember(14)]
        public string SearchKey
        {
            get { return _searchKey; }
            set { _searchKey = value; }
        }


        /// <summary>
        /// A parameterless constructor is needed by protobuf-net to create the object when reading.
        /// </summary>
        public DITTaskHeader() { }

        /// <summary>
        /// Assigns each argument through its property, in the same order as field numbers 1 to 14.
        /// Many parameters share the type string, so swapping two of them, such as sn and note,
        /// still compiles and silently stores each value under the other field.
        /// </summary>
        public DITTaskHeader(Guid id, string name, string sn, string note, string owner, string location, string model, CreationFlag creationFlag, InstrumentCategory category, DateTime createTime, DateTime updateTime, int resultCount, Guid groupID, string searchKey)
        {
            ID = id;
            Name = name;
            SN = sn;
            Note = note;
            Owner = owner;
            Location = location;
            Model = model;
            CreationFlag = creationFlag;
            Category = category;
            CreateTime = createTime;
            UpdateTime = updateTime;
            ResultCount = resultCount;
            GroupID = groupID;
            SearchKey = searchKey;
        }

        #region IDocumentItem

        /// <summary>
        /// The IDocumentItem members only pass through the stored fields and are not serialized
        /// themselves.
        /// </summary>
        public Guid ItemID
        {
            // ItemID reads ID directly, so the item and the stored header share one identity;
            // changing ID later also changes ItemID.
            get { return ID; }
        }

        public string ItemName
        {
            get { return Name; }
        }

        public InstrumentCategory ItemCategory
        {
            get { return Category; }
        }

        public DateTime ItemCreationTime
        {
            // The interface calls this value creation time while the stored field is CreateTime;
            // DITGroup uses the name CreationTime for its own field.
            get { return CreateTime; }
        }

        public string ItemSN
        {
            get { return SN; }
        }

        /// <summary>
        /// A task header never has children, so both child counts are always 0.
        /// </summary>
        public int ItemChildTaskCount
        {
            get { return 0; }
        }

        public int ItemChildGroupCount
        {
            get { return 0; }
        }

        #endregion
    }

    /// <summary>
    /// One node of the stored group tree. ParentGroupID links it to its parent. Level is a ushort,
    /// 0 to 65535.
    /// </summary>
    [ProtoContract]
    public class DITGroup
    {
        /// <summary>
        /// This ID is the value that ParentGroupID of child groups and GroupID of task headers must
        /// hold to point at this group.
        /// </summary>
        private Guid _id;
        [ProtoMember(1)]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        private CreationFlag _creationFlag;
        [ProtoMember(2)]
        public CreationFlag CreationFlag
        {
            get { return _creationFlag; }
            set { _creationFlag = value; }
        }
        private string _name;
        [ProtoMember(3)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Level is stored separately from ParentGroupID; nothing here checks that it agrees with
        /// the parent group's Level.
        /// </summary>
        private ushort _level;
        [ProtoMember(4)]
        public ushort Level
        {
            get { return _level; }
            set { _level = value; }
        }

        private Guid _parentGroupID;
        [ProtoMember(5)]
        public Guid ParentGroupID
        {
            get { return _parentGroupID; }
            set { _parentGroupID = value; }
        }

        /// <summary>
        /// The child counts are stored values, not computed from other records. Whoever adds or
        /// removes a task or group must update them.
        /// </summary>
        private int _childGroupCount;
        [ProtoMember(6)]
        public int ChildGroupCount
        {
            get { return _childGroupCount; }
            set { _childGroupCount = value; }
        }

        /// <summary>
        /// ChildTaskCount is kept apart from ChildGroupCount; a group holding two subgroups and
        /// three task headers stores 2 in ChildGroupCount and 3 here, not 5 in either.
        /// </summary>
        private int _childTaskCount;
        [ProtoMember(7)]
        public int ChildTaskCount
        {
            get { return _childTaskCount; }
            set { _childTaskCount = value; }
        }

        private DateTime _creationTime;
        [ProtoMember(8)]
        public DateTime CreationTime
        {
            get { return _creationTime; }
            set { _creationTime = value; }
        }
        private DateTime _updateTime;
        [ProtoMember(9)]
        public DateTime UpdateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; }
        }

        /// <summary>
        /// Needed by protobuf-net for deserialization.
        /// </summary>
        public DITGroup() { }

        /// <summary>
        /// Arguments follow field numbers 1 to 9, so their order matches the stored layout.
        /// </summary>
        public DITGroup(Guid id, CreationFlag creationFlag, string name, ushort level,
                        Guid parentID, int childGroupCount, int childTaskCount,
                        DateTime creationTime, DateTime updateTime)
        {
            ID = id;
            CreationFlag = creationFlag;
            Name = name;
            Level = level;
            // The parameter is named parentID but is copied unchanged into ParentGroupID.
            ParentGroupID = parentID;
            ChildGroupCount = childGroupCount;
            ChildTaskCount = childTaskCount;
            CreationTime = creationTime;
            UpdateTime = updateTime;
        }
    }
}
