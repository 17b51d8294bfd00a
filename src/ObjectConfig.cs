/*
 * Holds one object definition as a protobuf message with ten scalar fields, and adds client-side
 * caches on top of it. The generated part reads the wire format through
 * MergeFrom(CodedInputStream), which sets fields by tag. WriteTo and CalculateSize emit only
 * fields that are not at their default value, and unknown tags are kept in _unknownFields so they
 * survive a round trip. The hand-written part resolves Url and ShowUrl into full paths on first
 * read and, for objects of type "resource", fetches the live data object from the resource
 * handler. None of these caches are copied by the clone constructor, and Equals and GetHashCode
 * ignore them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

#region Messages

public sealed class ObjectConfig : pb::IMessage<ObjectConfig> {
    /// <summary>
    /// Null until an unknown tag is read or merged; WriteTo, CalculateSize and GetHashCode each
    /// check for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ObjectConfig() {
    }

    /// <summary>
    /// Copies the ten wire fields and clones the unknown-field set; _fullUrl, _fullShowUrl and
    /// _inst start empty in the copy, so the copy resolves them again on first read.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ObjectConfig(ObjectConfig other) : this() {
        key_ = other.key_;
        type_ = other.type_;
        fid_ = other.fid_;
        salable_ = other.salable_;
        rewardId_ = other.rewardId_;
        title_ = other.title_;
        desc_ = other.desc_;
        tips_ = other.tips_;
        url_ = other.url_;
        showUrl_ = other.showUrl_;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Resolved once and then cached, so a later change to Url does not refresh it; while Url is
    /// empty the value stays null and the check runs again on each read.
    /// </summary>
    private string _fullUrl;
    public string FullUrl {
        get {
            if(string.IsNullOrEmpty(_fullUrl) && !string.IsNullOrEmpty(Url)) {
                // Paths beginning with CacheUtils.URL_PREFIX (compared ordinally) go through
                // FairyGUI's NormalizeURL; any other path is expanded by FileUtils.GetFullPath.
                if(Url.StartsWith(CacheUtils.URL_PREFIX, global::System.StringComparison.Ordinal)) {
                    _fullUrl = FairyGUI.UIPackage.NormalizeURL(Url);
                } else {
                    _fullUrl = SingletonData<FileUtils>.Instance.GetFullPath(Url);
                }
            }


            return _fullUrl;
        }
    }

    /// <summary>
    /// Same lazy resolution as FullUrl, applied to ShowUrl with its own separate cache.
    /// </summary>
    private string _fullShowUrl;
    public string FullShowUrl {
        get {
            if(string.IsNullOrEmpty(_fullShowUrl) && !string.IsNullOrEmpty(ShowUrl)) {
                if(ShowUrl.StartsWith(CacheUtils.URL_PREFIX, global::System.StringComparison.Ordinal)) {
                    _fullShowUrl = FairyGUI.UIPackage.NormalizeURL(ShowUrl);
                } else {
                    _fullShowUrl = SingletonData<FileUtils>.Instance.GetFullPath(ShowUrl);
                }
            }


            return _fullShowUrl;
        }
    }

    /// <summary>
    /// Stays null, and is looked up again on every Inst read, for as long as ReloadInstance finds
    /// nothing.
    /// </summary>
    private IObject _inst;
    public IObject Inst {
        get {
            // Only a null cache triggers a lookup, so after CleanCache the next read fetches the
            // instance afresh.
            if(_inst == null) {
                ReloadInstance();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Null when Inst is null or when the instance does not implement IObjectCount.
    /// </summary>
    public IObjectCount numerableInst {
        get {
            return Inst as IObjectCount;
        }
    }

    private void ReloadInstance() {
        // Only Type "resource" is handled, with the instance taken from the ResourceDataHandler
        // cache keyed by Fid; any other Type leaves _inst null. Type can never be null because its
        // setter rejects null, so this Equals call cannot throw.
        if(Type.Equals("resource")) {
            _inst = DataHandler<ResourceDataHandler>.Instance.GetCacheData(Fid);
        }
    }

    /// <summary>
    /// Drops only the instance cache; the resolved FullUrl and FullShowUrl values are kept.
    /// </summary>
    public void CleanCache() {
        _inst = null;
    }

    /// <summary>
    /// The parser's factory below gives it an empty instance to merge input into.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ObjectConfig> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
        // Index 1 selects this message's entry among the message types of its generated file
        // descriptor.
        get { return global::ObjectConfigReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ObjectConfig Clone() {
        return new ObjectConfig(this);
    }

    /// <summary>Field number for the "key" field.</summary>
    public const int KeyFieldNumber = 1;
    /// <summary>
    /// Every string field defaults to the empty string and its setter rejects null through
    /// CheckNotNull. As a result, the Length checks in the hashing, writing, sizing and merging
    /// code never see null.
    /// </summary>
    private string key_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Key {
        get { return key_; }
        set {
            key_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
    }

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 2;
    private string type_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Type {
        get { return type_; }
        set {
            type_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
    }

    /// <summary>Field number for the "fid" field.</summary>
    public const int FidFieldNumber = 3;
    /// <summary>
    /// Fid is the key that ReloadInstance passes to the resource handler.
    /// </summary>
    private int fid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Fid {
        get { return fid_; }
        set {
            fid_ = value;
        }
    }

    /// <summary>Field number for the "salable" field.</summary>
    public const int SalableFieldNumber = 4;
    /// <summary>
    /// Serialized only when true, as tag 32 followed by a one-byte varint.
    /// </summary>
    private bool salable_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Salable {
        get { return salable_; }
        set {
            salable_ = value;
        }
    }

    /// <summary>Field number for the "rewardId" field.</summary>
    public const int RewardIdFieldNumber = 5;
    private int rewardId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int RewardId {
        get { return rewardId_; }
        set {
            rewardId_ = value;
        }
    }

    /// <summary>Field number for the "title" field.</summary>
    public const int TitleFieldNumber = 6;
    private string title_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Title {
        get { return title_; }
        set {
            title_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
    }

    /// <summary>Field number for the "desc" field.</summary>
    public const int DescFieldNumber = 7;
    private string desc_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Desc {
        get { return desc_; }
        set {
            desc_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
    }

    /// <summary>Field number for the "tips" field.</summary>
    public const int TipsFieldNumber = 8;
    private string tips_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Tips {
        get { return tips_; }
        set {
            tips_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
    }

    /// <summary>Field number for the "url" field.</summary>
    public const int UrlFieldNumber = 9;
    private string url_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Url {
        get { return url_; }
        set {
            url_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
    }

    /// <summary>Field number for the "showUrl" field.</summary>
    public const int ShowUrlFieldNumber = 10;
    private string showUrl_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string ShowUrl {
        get { return showUrl_; }
        set {
            showUrl_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
        // A non-ObjectConfig argument becomes null through the as-cast and therefore compares
        // unequal.
        return Equals(other as ObjectConfig);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ObjectConfig other) {
        if(ReferenceEquals(other, null)) {
            return false;
        }
        if(ReferenceEquals(other, this)) {
            return true;
        }
        // Compares field by field by value; the URL and instance caches take no part in equality.
        if(Key != other.Key) return false;
        if(Type != other.Type) return false;
        if(Fid != other.Fid) return false;
        if(Salable != other.Salable) return false;
        if(RewardId != other.RewardId) return false;
        if(Title != other.Title) return false;
        if(Desc != other.Desc) return false;
        if(Tips != other.Tips) return false;
        if(Url != other.Url) return false;
        if(ShowUrl != other.ShowUrl) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
        // XORs the hashes of the non-default fields only, so a field at its default contributes
        // nothing and equal messages hash alike. The start value 1 means an all-default message
        // hashes to 1.
        int hash = 1;
        if(Key.Length != 0) hash ^= Key.GetHashCode();
        if(Type.Length != 0) hash ^= Type.GetHashCode();
        if(Fid != 0) hash ^= Fid.GetHashCode();
        if(Salable != false) hash ^= Salable.GetHashCode();
        if(RewardId != 0) hash ^= RewardId.GetHashCode();
        if(Title.Length != 0) hash ^= Title.GetHashCode();
        if(Desc.Length != 0) hash ^= Desc.GetHashCode();
        if(Tips.Length != 0) hash ^= Tips.GetHashCode();
        if(Url.Length != 0) hash ^= Url.GetHashCode();
        if(ShowUrl.Length != 0) hash ^= ShowUrl.GetHashCode();
        if(_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
        // Produces the JSON diagnostic form of the message, for logging and debugging.
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
        // Fields are written in field-number order and skipped at their default value. The byte
        // written for Key is 10, which is field 1 shifted left three bits plus wire type 2
        // (length-delimited).
        if(Key.Length != 0) {
            output.WriteRawTag((byte) ShowUrlFieldNumber);
            output.WriteString(Key);
        }
        if(Type.Length != 0) {
            // Each tag byte is the field number times 8 plus the wire type: 18 = 2×8+2 for a
            // string, 24 = 3×8+0 for a varint, and so on up to 82 = 10×8+2 for ShowUrl.
            output.WriteRawTag(18);
            output.WriteString(Type);
        }
        if(Fid != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(Fid);
        }
        if(Salable != false) {
            output.WriteRawTag(32);
            output.WriteBool(Salable);
        }
        if(RewardId != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(RewardId);
        }
        if(Title.Length != 0) {
            output.WriteRawTag(50);
            output.WriteString(Title);
        }
        if(Desc.Length != 0) {
            output.WriteRawTag(58);
            output.WriteString(Desc);
        }
        if(Tips.Length != 0) {
            output.WriteRawTag(66);
            output.WriteString(Tips);
        }
        if(Url.Length != 0) {
            output.WriteRawTag(74);
            output.WriteString(Url);
        }
        if(ShowUrl.Length != 0) {
            output.WriteRawTag(82);
            output.WriteString(ShowUrl);
        }
        // Unknown fields read earlier are appended after the known ones, so they are not lost on
        // re-encoding.
        if(_unknownFields != null) {
            _unknownFields.WriteTo(output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
        // Must agree byte for byte with WriteTo. Every tag fits in one byte because all field
        // numbers are below 16, hence the 1 + on each line; a true bool adds one tag byte and one
        // value byte.
        int size = 0;
        if(Key.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Key);
        }
        if(Type.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Type);
        }
        if(Fid != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Fid);
        }
        if(Salable != false) {
            size += 1 + 1;
        }
        if(RewardId != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(RewardId);
        }
        if(Title.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Title);
        }
        if(Desc.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Desc);
        }
        if(Tips.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Tips);
        }
        if(Url.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Url);
        }
        if(ShowUrl.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ShowUrl);
        }
        if(_unknownFields != null) {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ObjectConfig other) {
        if(other == null) {
            return;
        }
        if(other.Key.Length != 0) {
            Key = other.Key;
        }
        if(other.Type.Length != 0) {
            Type = other.Type;
        }
        if(other.Fid != 0) {
            Fid = other.Fid;
        }
        if(other.Salable != false) {
            Salable = other.Salable;
        }
        if(other.RewardId != 0) {
            RewardId = other.RewardId;
        }
        if(other.Title.Length != 0) {
            Title = other.Title;
        }
        if(other.Desc.Length != 0) {
            Desc = other.Desc;
        }
        if(other.Tips.Length != 0) {
            Tips = other.Tips;
        }
        if(other.Url.Length != 0) {
            Url = other.Url;
        }
        if(other.ShowUrl.Length != 0) {
            ShowUrl = other.ShowUrl;
        }
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        // ReadTag returns 0 at the end of input, which ends the loop; a field that appears twice
        // keeps its last value.
        while((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                // Unrecognized tags are stored in _unknownFields rather than dropped, so WriteTo
                // emits them again.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
                case 10: {
                    Key = input.ReadString();
                    break;
                }
                case 18: {
                    Type = input.ReadString();
                    break;
                }
                case 24: {
                    Fid = input.ReadInt32();
                    break;
                }
                case 32: {
                    Salable = input.ReadBool();
                    break;
                }
                case 40: {
                    RewardId = input.ReadInt32();
                    break;
                }
                case 50: {
                    Title = input.ReadString();
                    break;
                }
                case 58: {
                    Desc = input.ReadString();
                    break;
                }
                case 66: {
                    Tips = input.ReadString();
                    break;
                }
                case 74: {
                    Url = input.ReadString();
                    break;
                }
                case 82: {
                    ShowUrl = input.ReadString();
                    break;
                }
            }
        }
    }

    private static readonly pb::MessageParser<ObjectConfig> _parser = new pb::MessageParser<ObjectConfig>(() => new ObjectConfig());
}

#endregion

#endregion
