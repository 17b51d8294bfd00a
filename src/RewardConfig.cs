/*
 * A protobuf message pairing a reward id with a repeated list of ObjectKeyCount entries. The
 * generated code reads and writes it on the wire, encoding the list through a shared message codec
 * under tag 18 and preserving unknown tags. FirstReward gives direct access to the list's first
 * entry.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

#region Messages

public sealed class RewardConfig : pb::IMessage<RewardConfig> {
    /// <summary>
    /// Null until an unknown tag is read or merged; every use checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public RewardConfig() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public RewardConfig(RewardConfig other) : this() {
        id_ = other.id_;
        // The repeated field is cloned so that the copy and the source do not share one list.
        list_ = other.list_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Needs at least one entry in List; on an empty list the indexer throws.
    /// </summary>
    public ObjectKeyCount FirstReward {
        get {
            return List[0];
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<RewardConfig> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
        // Index 0 selects this message as the first message type in its generated file descriptor.
        get { return global::RewardConfigReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public RewardConfig Clone() {
        return new RewardConfig(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    private int id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Id {
        get { return id_; }
        set {
            id_ = value;
        }
    }

    /// <summary>Field number for the "list" field.</summary>
    public const int ListFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 times 8 plus wire type 2. The same codec is used by WriteTo, CalculateSize
    /// and MergeFrom, so all three agree.
    /// </summary>
    private static readonly pb::FieldCodec<global::ObjectKeyCount> _repeated_list_codec
        = pb::FieldCodec.ForMessage(18, global::ObjectKeyCount.Parser);
    /// <summary>
    /// Readonly with a getter only, so callers change the list's contents but never replace the
    /// list itself.
    /// </summary>
    private readonly pbc::RepeatedField<global::ObjectKeyCount> list_ = new pbc::RepeatedField<global::ObjectKeyCount>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::ObjectKeyCount> List {
        get { return list_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
        return Equals(other as RewardConfig);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(RewardConfig other) {
        if(ReferenceEquals(other, null)) {
            return false;
        }
        if(ReferenceEquals(other, this)) {
            return true;
        }
        if(Id != other.Id) return false;
        // Lists compare element by element, in order.
        if(!list_.Equals(other.list_)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
        int hash = 1;
        if(Id != 0) hash ^= Id.GetHashCode();
        // The list's hash is always mixed in, even when the list is empty.
        hash ^= list_.GetHashCode();
        if(_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
        if(Id != 0) {
            // Tag 8 is field 1 with wire type 0 (varint); a zero Id is omitted.
            output.WriteRawTag(8);
            output.WriteInt32(Id);
        }
        // Writes one tag-18 entry per element; an empty list writes nothing.
        list_.WriteTo(output, _repeated_list_codec);
        if(_unknownFields != null) {
            _unknownFields.WriteTo(output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
        int size = 0;
        if(Id != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
        }
        // Sizes the list with the same codec WriteTo uses, so the computed length matches the
        // bytes written.
        size += list_.CalculateSize(_repeated_list_codec);
        if(_unknownFields != null) {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(RewardConfig other) {
        if(other == null) {
            return;
        }
        if(other.Id != 0) {
            Id = other.Id;
        }
        // The other list is appended, not substituted: merging two configs that hold two rewards
        // each leaves four, duplicates included.
        list_.Add(other.list_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        while((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
                case 8: {
                    Id = input.ReadInt32();
                    break;
                }
                case 18: {
                    // Each occurrence of tag 18 adds entries, so elements accumulate across the
                    // stream.
                    list_.AddEntriesFrom(input, _repeated_list_codec);
                    break;
                }
            }
        }
    }

    private static readonly pb::MessageParser<RewardConfig> _parser = new pb::MessageParser<RewardConfig>(() => new RewardConfig());
    public const int EmptyRewardId = 1;
}

#endregion

#endregion
