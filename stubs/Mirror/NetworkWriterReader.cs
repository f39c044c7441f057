// Replacement for Mirror (serialization): NetworkWriter/NetworkReader writing real little-endian bytes, Writer<T>/Reader<T> slots.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Mirror
{
    public interface NetworkMessage { }

    public static class Writer<T> { public static Action<NetworkWriter, T> write; }
    public static class Reader<T> { public static Func<NetworkReader, T> read; }

    public class NetworkWriter
    {
        byte[] buffer = new byte[64];
        public int Position;

        Span<byte> Take(int n)
        {
            if (Position + n > buffer.Length) Array.Resize(ref buffer, Math.Max(buffer.Length * 2, Position + n));
            var span = buffer.AsSpan(Position, n);
            Position += n;
            return span;
        }

        public byte[] ToArray() => buffer.AsSpan(0, Position).ToArray();

        public void Write<T>(T value)
        {
            var w = Writer<T>.write ?? throw new InvalidOperationException($"Mirror: no writer registered for {typeof(T)}");
            w(this, value);
        }

        void Nullable<T>(T? v, Action<T> write) where T : struct
        {
            WriteBool(v.HasValue);
            if (v.HasValue) write(v.Value);
        }

        public void WriteBytes(byte[] bytes, int offset, int count) => bytes.AsSpan(offset, count).CopyTo(Take(count));
        public void WriteByte(byte v) => Take(1)[0] = v;
        public void WriteSByte(sbyte v) => WriteByte((byte)v);
        public void WriteChar(char v) => WriteUShort(v);
        public void WriteBool(bool v) => WriteByte(v ? (byte)1 : (byte)0);
        public void WriteShort(short v) => BinaryPrimitives.WriteInt16LittleEndian(Take(2), v);
        public void WriteUShort(ushort v) => BinaryPrimitives.WriteUInt16LittleEndian(Take(2), v);
        public void WriteInt(int v) => BinaryPrimitives.WriteInt32LittleEndian(Take(4), v);
        public void WriteUInt(uint v) => BinaryPrimitives.WriteUInt32LittleEndian(Take(4), v);
        public void WriteLong(long v) => BinaryPrimitives.WriteInt64LittleEndian(Take(8), v);
        public void WriteULong(ulong v) => BinaryPrimitives.WriteUInt64LittleEndian(Take(8), v);
        public void WriteFloat(float v) => BinaryPrimitives.WriteSingleLittleEndian(Take(4), v);
        public void WriteDouble(double v) => BinaryPrimitives.WriteDoubleLittleEndian(Take(8), v);

        public void WriteDecimal(decimal v)
        {
            foreach (int part in decimal.GetBits(v)) WriteInt(part);
        }

        public void WriteByteNullable(byte? v) => Nullable(v, WriteByte);
        public void WriteSByteNullable(sbyte? v) => Nullable(v, WriteSByte);
        public void WriteCharNullable(char? v) => Nullable(v, WriteChar);
        public void WriteBoolNullable(bool? v) => Nullable(v, WriteBool);
        public void WriteShortNullable(short? v) => Nullable(v, WriteShort);
        public void WriteUShortNullable(ushort? v) => Nullable(v, WriteUShort);
        public void WriteIntNullable(int? v) => Nullable(v, WriteInt);
        public void WriteUIntNullable(uint? v) => Nullable(v, WriteUInt);
        public void WriteLongNullable(long? v) => Nullable(v, WriteLong);
        public void WriteULongNullable(ulong? v) => Nullable(v, WriteULong);
        public void WriteFloatNullable(float? v) => Nullable(v, WriteFloat);
        public void WriteDoubleNullable(double? v) => Nullable(v, WriteDouble);
        public void WriteDecimalNullable(decimal? v) => Nullable(v, WriteDecimal);

        // Strings and byte arrays: uint prefix, 0 for null, else length + 1.
        public void WriteString(string v)
        {
            if (v == null)
            {
                WriteUInt(0);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(v);
            WriteUInt((uint)bytes.Length + 1);
            WriteBytes(bytes, 0, bytes.Length);
        }

        public void WriteBytesAndSize(byte[] v) => WriteArraySegmentAndSize(v == null ? default : new ArraySegment<byte>(v));
        public void WriteArraySegmentAndSize(ArraySegment<byte> v)
        {
            if (v.Array == null)
            {
                WriteUInt(0);
                return;
            }
            WriteUInt((uint)v.Count + 1);
            WriteBytes(v.Array, v.Offset, v.Count);
        }

        public void WriteList<T>(List<T> list)
        {
            WriteInt(list == null ? -1 : list.Count);
            if (list != null)
            {
                foreach (T item in list) Write(item);
            }
        }

        public void WriteVector2(Vector2 v)
        {
            WriteFloat(v.x);
            WriteFloat(v.y);
        }

        public void WriteVector3(Vector3 v)
        {
            WriteFloat(v.x);
            WriteFloat(v.y);
            WriteFloat(v.z);
        }

        public void WriteVector4(Vector4 v)
        {
            WriteFloat(v.x);
            WriteFloat(v.y);
            WriteFloat(v.z);
            WriteFloat(v.w);
        }

        public void WriteVector2Int(Vector2Int v)
        {
            WriteInt(v.x);
            WriteInt(v.y);
        }

        public void WriteVector3Int(Vector3Int v)
        {
            WriteInt(v.x);
            WriteInt(v.y);
            WriteInt(v.z);
        }

        public void WriteColor(Color v)
        {
            WriteFloat(v.r);
            WriteFloat(v.g);
            WriteFloat(v.b);
            WriteFloat(v.a);
        }

        public void WriteColor32(Color32 v)
        {
            WriteByte(v.r);
            WriteByte(v.g);
            WriteByte(v.b);
            WriteByte(v.a);
        }

        public void WriteQuaternion(Quaternion v)
        {
            WriteFloat(v.x);
            WriteFloat(v.y);
            WriteFloat(v.z);
            WriteFloat(v.w);
        }

        public void WriteRect(Rect v)
        {
            WriteFloat(v.x);
            WriteFloat(v.y);
            WriteFloat(v.width);
            WriteFloat(v.height);
        }

        public void WritePlane(Plane v)
        {
            WriteVector3(v.normal);
            WriteFloat(v.distance);
        }

        public void WriteRay(Ray v)
        {
            WriteVector3(v.origin);
            WriteVector3(v.direction);
        }

        public void WriteLayerMask(LayerMask v) => WriteInt(v.value);
        public void WriteMatrix4x4(Matrix4x4 v)
        {
            foreach (float f in new[] { v.m00, v.m10, v.m20, v.m30, v.m01, v.m11, v.m21, v.m31, v.m02, v.m12, v.m22, v.m32, v.m03, v.m13, v.m23, v.m33 }) WriteFloat(f);
        }

        public void WriteVector2Nullable(Vector2? v) => Nullable(v, WriteVector2);
        public void WriteVector3Nullable(Vector3? v) => Nullable(v, WriteVector3);
        public void WriteVector4Nullable(Vector4? v) => Nullable(v, WriteVector4);
        public void WriteVector2IntNullable(Vector2Int? v) => Nullable(v, WriteVector2Int);
        public void WriteVector3IntNullable(Vector3Int? v) => Nullable(v, WriteVector3Int);
        public void WriteColorNullable(Color? v) => Nullable(v, WriteColor);
        public void WriteColor32Nullable(Color32? v) => Nullable(v, WriteColor32);
        public void WriteQuaternionNullable(Quaternion? v) => Nullable(v, WriteQuaternion);
        public void WriteRectNullable(Rect? v) => Nullable(v, WriteRect);
        public void WritePlaneNullable(Plane? v) => Nullable(v, WritePlane);
        public void WriteRayNullable(Ray? v) => Nullable(v, WriteRay);
        public void WriteLayerMaskNullable(LayerMask? v) => Nullable(v, WriteLayerMask);
        public void WriteMatrix4x4Nullable(Matrix4x4? v) => Nullable(v, WriteMatrix4x4);
        public void WriteGuid(Guid v) => v.TryWriteBytes(Take(16));
        public void WriteGuidNullable(Guid? v) => Nullable(v, WriteGuid);
        public void WriteDateTime(DateTime v) => WriteLong(v.ToBinary());
        public void WriteDateTimeNullable(DateTime? v) => Nullable(v, WriteDateTime);
        public void WriteUri(Uri v) => WriteString(v?.ToString());

        // Scene objects travel as their NetworkIdentity's netId (0 for none).
        public void WriteNetworkIdentity(NetworkIdentity v) => WriteUInt(v == null ? 0 : v.netId);
        public void WriteNetworkBehaviour(NetworkBehaviour v)
        {
            uint id = v == null ? 0 : v.netId;
            WriteUInt(id);
            if (id != 0) WriteByte(v.ComponentIndex);
        }

        public void WriteTransform(Transform v) => WriteNetworkIdentity(v == null ? null : v.GetComponent<NetworkIdentity>());
        public void WriteGameObject(GameObject v) => WriteNetworkIdentity(v == null ? null : v.GetComponent<NetworkIdentity>());
        public void WriteTexture2D(Texture2D v) => WriteBytesAndSize(v == null ? null : v.EncodeToPNG());
        public void WriteSprite(Sprite v) => WriteTexture2D(v == null ? null : v.texture);
    }

    public class NetworkReader
    {
        readonly ArraySegment<byte> buffer;
        public int Position;

        public NetworkReader(byte[] bytes) : this(new ArraySegment<byte>(bytes)) { }

        public NetworkReader(ArraySegment<byte> bytes)
        {
            buffer = bytes;
        }

        public int Remaining => buffer.Count - Position;

        ReadOnlySpan<byte> Take(int n)
        {
            if (n < 0 || n > Remaining) throw new EndOfStreamException($"NetworkReader: {n} bytes asked, {Remaining} left");
            var span = buffer.AsSpan(Position, n);
            Position += n;
            return span;
        }

        public ArraySegment<byte> ReadBytesSegment(int n)
        {
            Take(n);
            return new ArraySegment<byte>(buffer.Array, buffer.Offset + Position - n, n);
        }

        public T Read<T>()
        {
            var r = Reader<T>.read ?? throw new InvalidOperationException($"Mirror: no reader registered for {typeof(T)}");
            return r(this);
        }

        T? Nullable<T>(Func<T> read) where T : struct => ReadBool() ? read() : null;

        public byte ReadByte() => Take(1)[0];
        public sbyte ReadSByte() => (sbyte)ReadByte();
        public char ReadChar() => (char)ReadUShort();
        public bool ReadBool() => ReadByte() != 0;
        public short ReadShort() => BinaryPrimitives.ReadInt16LittleEndian(Take(2));
        public ushort ReadUShort() => BinaryPrimitives.ReadUInt16LittleEndian(Take(2));
        public int ReadInt() => BinaryPrimitives.ReadInt32LittleEndian(Take(4));
        public uint ReadUInt() => BinaryPrimitives.ReadUInt32LittleEndian(Take(4));
        public long ReadLong() => BinaryPrimitives.ReadInt64LittleEndian(Take(8));
        public ulong ReadULong() => BinaryPrimitives.ReadUInt64LittleEndian(Take(8));
        public float ReadFloat() => BinaryPrimitives.ReadSingleLittleEndian(Take(4));
        public double ReadDouble() => BinaryPrimitives.ReadDoubleLittleEndian(Take(8));
        public decimal ReadDecimal() => new decimal(new[] { ReadInt(), ReadInt(), ReadInt(), ReadInt() });
        public byte? ReadByteNullable() => Nullable(ReadByte);
        public sbyte? ReadSByteNullable() => Nullable(ReadSByte);
        public char? ReadCharNullable() => Nullable(ReadChar);
        public bool? ReadBoolNullable() => Nullable(ReadBool);
        public short? ReadShortNullable() => Nullable(ReadShort);
        public ushort? ReadUShortNullable() => Nullable(ReadUShort);
        public int? ReadIntNullable() => Nullable(ReadInt);
        public uint? ReadUIntNullable() => Nullable(ReadUInt);
        public long? ReadLongNullable() => Nullable(ReadLong);
        public ulong? ReadULongNullable() => Nullable(ReadULong);
        public float? ReadFloatNullable() => Nullable(ReadFloat);
        public double? ReadDoubleNullable() => Nullable(ReadDouble);
        public decimal? ReadDecimalNullable() => Nullable(ReadDecimal);

        int ReadSize()
        {
            uint n = ReadUInt();
            return n == 0 ? -1 : (int)Math.Min(n - 1, int.MaxValue);
        }

        public string ReadString()
        {
            int n = ReadSize();
            return n < 0 ? null : Encoding.UTF8.GetString(Take(n));
        }

        public byte[] ReadBytesAndSize()
        {
            int n = ReadSize();
            return n < 0 ? null : Take(n).ToArray();
        }

        public ArraySegment<byte> ReadArraySegmentAndSize()
        {
            int n = ReadSize();
            return n < 0 ? default : ReadBytesSegment(n);
        }

        public List<T> ReadList<T>()
        {
            int count = ReadInt();
            if (count < 0) return null;
            var list = new List<T>(Math.Min(count, Remaining));
            for (int i = 0; i < count; i++) list.Add(Read<T>());
            return list;
        }

        public Vector2 ReadVector2() => new Vector2(ReadFloat(), ReadFloat());
        public Vector3 ReadVector3() => new Vector3(ReadFloat(), ReadFloat(), ReadFloat());
        public Vector4 ReadVector4() => new Vector4(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
        public Vector2Int ReadVector2Int() => new Vector2Int(ReadInt(), ReadInt());
        public Vector3Int ReadVector3Int() => new Vector3Int(ReadInt(), ReadInt(), ReadInt());
        public Color ReadColor() => new Color(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
        public Color32 ReadColor32() => new Color32(ReadByte(), ReadByte(), ReadByte(), ReadByte());
        public Quaternion ReadQuaternion() => new Quaternion(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
        public Rect ReadRect() => new Rect(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
        public Plane ReadPlane() => new Plane(ReadVector3(), ReadFloat());
        public Ray ReadRay() => new Ray(ReadVector3(), ReadVector3());

        public LayerMask ReadLayerMask()
        {
            LayerMask m = default;
            m.value = ReadInt();
            return m;
        }

        public Matrix4x4 ReadMatrix4x4() => new Matrix4x4
        {
            m00 = ReadFloat(), m10 = ReadFloat(), m20 = ReadFloat(), m30 = ReadFloat(), m01 = ReadFloat(), m11 = ReadFloat(), m21 = ReadFloat(), m31 = ReadFloat(),
            m02 = ReadFloat(), m12 = ReadFloat(), m22 = ReadFloat(), m32 = ReadFloat(), m03 = ReadFloat(), m13 = ReadFloat(), m23 = ReadFloat(), m33 = ReadFloat()
        };
        public Vector2? ReadVector2Nullable() => Nullable(ReadVector2);
        public Vector3? ReadVector3Nullable() => Nullable(ReadVector3);
        public Vector4? ReadVector4Nullable() => Nullable(ReadVector4);
        public Vector2Int? ReadVector2IntNullable() => Nullable(ReadVector2Int);
        public Vector3Int? ReadVector3IntNullable() => Nullable(ReadVector3Int);
        public Color? ReadColorNullable() => Nullable(ReadColor);
        public Color32? ReadColor32Nullable() => Nullable(ReadColor32);
        public Quaternion? ReadQuaternionNullable() => Nullable(ReadQuaternion);
        public Rect? ReadRectNullable() => Nullable(ReadRect);
        public Plane? ReadPlaneNullable() => Nullable(ReadPlane);
        public Ray? ReadRayNullable() => Nullable(ReadRay);
        public LayerMask? ReadLayerMaskNullable() => Nullable(ReadLayerMask);
        public Matrix4x4? ReadMatrix4x4Nullable() => Nullable(ReadMatrix4x4);
        public Guid ReadGuid() => new Guid(Take(16));
        public Guid? ReadGuidNullable() => Nullable(ReadGuid);
        public DateTime ReadDateTime() => DateTime.FromBinary(ReadLong());
        public DateTime? ReadDateTimeNullable() => Nullable(ReadDateTime);

        public Uri ReadUri()
        {
            string s = ReadString();
            return string.IsNullOrEmpty(s) ? null : new Uri(s);
        }

        public NetworkIdentity ReadNetworkIdentity()
        {
            uint id = ReadUInt();
            return id != 0 && NetworkIdentity.spawned.TryGetValue(id, out var identity) ? identity : null;
        }

        public NetworkBehaviourSyncVar ReadNetworkBehaviourSyncVar()
        {
            uint id = ReadUInt();
            return new NetworkBehaviourSyncVar(id, id == 0 ? (byte)0 : ReadByte());
        }

        public NetworkBehaviour ReadNetworkBehaviour()
        {
            var v = ReadNetworkBehaviourSyncVar();
            if (v.netId == 0 || !NetworkIdentity.spawned.TryGetValue(v.netId, out var identity) || identity == null) return null;
            var behaviours = identity.NetworkBehaviours;
            return v.componentIndex < behaviours.Length ? behaviours[v.componentIndex] : null;
        }

        public Transform ReadTransform()
        {
            var i = ReadNetworkIdentity();
            return i == null ? null : i.transform;
        }

        public GameObject ReadGameObject()
        {
            var i = ReadNetworkIdentity();
            return i == null ? null : i.gameObject;
        }

        public Texture2D ReadTexture2D()
        {
            byte[] png = ReadBytesAndSize();
            if (png == null) return null;
            var texture = new Texture2D(2, 2);
            texture.LoadImage(png);
            return texture;
        }

        public Sprite ReadSprite()
        {
            var t = ReadTexture2D();
            return t == null ? null : Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
        }
    }
}
