/*
 * Converts scene transforms into fixed-point records, writes them with a BinaryWriter, and reads
 * them back from a byte array. InitNode and InitPublicNode capture position, rotation and scale as
 * integers scaled by 100. SerializeMaps writes a header, then a public section and a scene-effect
 * section; each section has a name, a short prefab count and, per prefab, a name, a short node
 * count and its node records. DeserializeMaps reads the whole block into memory and walks it with
 * the Get* helpers, each of which takes an offset and returns the next one, so Serialize* and
 * Deserialize* must keep the same field order. When a helper's start offset is already at or past
 * the end of the array, it returns bytes.Length and a zero or empty value, so every later read
 * also yields defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;


/// <summary>
/// 实现场景编辑工具导出数据，程序加载后导入数据，新增Node可继承和参考SubNode
/// </summary>
[Serializable]
public class SceneNodeMap
{
    /// <summary>
    /// These defaults come from SceneFileInfo; DeserializeMaps overwrites all three names with the
    /// strings stored in the file.
    /// </summary>
    public string sceneName = SceneFileInfo.sceneName;
    public string publicName = SceneFileInfo.publicName;
    public List<PublicPrefabNode> publicPrefabs = new List<PublicPrefabNode>();
    public string sceneEffectName = SceneFileInfo.sceneEffectName;
    public List<SceneEffectPrefabNode> sceneEffectPrefabs = new List<SceneEffectPrefabNode>();

    /// <summary>
    /// Static copies taken once at type initialization; SerializeMaps writes mapName and version as
    /// the file header, and CheckVersion compares against them.
    /// </summary>
    public static string mapName = SceneFileInfo.fileName;
    public static int version = SceneFileInfo.version;
    /// <summary>
    /// Fallback for PublicSubNode.renderSortLayer when the object has no RenderSort component.
    /// </summary>
    public static string renderSortLayerDef = "~";
    /// <summary>
    /// Fixed-point scale: a value is multiplied by 100 and truncated, so x = 1.234 is stored as 123
    /// and the last digit is lost. Rotations and scales go into a short, so any value above 327.67
    /// does not fit.
    /// </summary>
    public static float float2int = 100f;
    /// <summary>
    /// Count written into the file header as a short; a list of 32767 or more entries reports 0.
    /// </summary>
    public short PublicPrefabCount
    {
        get
        {
            if (publicPrefabs.Count >= short.MaxValue)
            {
                return 0;
            }

            return (short)this.publicPrefabs.Count;
        }
    }

    public short SceneEffectPrefabCount
    {
        get
        {
            if (sceneEffectPrefabs.Count >= short.MaxValue)
            {
                return 0;
            }

            return (short)this.sceneEffectPrefabs.Count;
        }
    }
    //将Transfrom属性保存
    public static void InitPublicNode(Transform transfrom, out PublicSubNode node)
    {
        // A fresh node is created each call, so fields not set below keep their declared defaults
        // (lightMapIndex 255, renderSortLayer "~").
        node = new PublicSubNode();
        node.isStatic = transfrom.gameObject.isStatic;

        node.positionX = (int)(transfrom.position.x * float2int);
        node.positionY = (int)(transfrom.position.y * float2int);
        node.positionZ = (int)(transfrom.position.z * float2int);

        // Mathf.DeltaAngle(0, a) maps the 0..360 Euler angle into -180..180, so the angle times
        // 100 fits a short; e.g. 270° becomes -90 and is stored as -9000.
        node.rotationX = (short)(Mathf.DeltaAngle(0f, transfrom.rotation.eulerAngles.x) * float2int);
        node.rotationY = (short)(Mathf.DeltaAngle(0f, transfrom.rotation.eulerAngles.y) * float2int);
        node.rotationZ = (short)(Mathf.DeltaAngle(0f, transfrom.rotation.eulerAngles.z) * float2int);

        // Scale is local while position is world-space.
        node.scaleX = (short)(transfrom.localScale.x * float2int);
        node.scaleY = (short)(transfrom.localScale.y * float2int);
        node.scaleZ = (short)(transfrom.localScale.z * float2int);

        // Lightmap data comes from the first MeshRenderer on this object or its children; without
        // one the index stays 255 and the four offsets stay 0.
        MeshRenderer Mrender = transfrom.GetComponentInChildren<MeshRenderer>();
        if (Mrender != null)
        {
            node.lightMapIndex = Mrender.lightmapIndex;
            node.lightMapOffsetX = Mrender.lightmapTilingOffset.x;
            node.lightMapOffsetY = Mrender.lightmapTilingOffset.y;
            node.lightMapOffsetZ = Mrender.lightmapTilingOffset.z;
            node.lightMapOffsetW = Mrender.lightmapTilingOffset.w;
        }

        // Sort layer comes from the first RenderSort found the same way; otherwise it stays at
        // renderSortLayerDef.
        RenderSort renderSort = transfrom.GetComponentInChildren<RenderSort>();
        if (renderSort)
        {
            node.renderSortLayer = renderSort.layerName;
        }
    }

    /// <summary>
    /// Record for public prefabs: the SubNode transform plus a static flag, lightmap data and sort
    /// layer, laid out in the file by SerializePublicNode.
    /// </summary>
    public class PublicSubNode : SubNode
    {
        public bool isStatic;
        /// <summary>
        /// 255 remains when no MeshRenderer is found.
        /// </summary>
        public int lightMapIndex = 255;
        public float lightMapOffsetX;
        public float lightMapOffsetY;
        public float lightMapOffsetZ;
        public float lightMapOffsetW;
        public string renderSortLayer = renderSortLayerDef;
    }

    /// <summary>
    /// Base fixed-point transform: int position in hundredths of a unit, short rotation in
    /// hundredths of a degree, short scale in hundredths; scene-effect prefabs use only this.
    /// </summary>
    public class SubNode
    {
        public int positionX;
        public int positionY;
        public int positionZ;
        public short rotationX;
        public short rotationY;
        public short rotationZ;
        public short scaleX;
        public short scaleY;
        public short scaleZ;
    }

    public static void InitNode(Transform transfrom, out SubNode node)
    {
        // Same transform capture as InitPublicNode, without the renderer fields.
        node = new SubNode();
        node.positionX = (int)(transfrom.position.x * float2int);
        node.positionY = (int)(transfrom.position.y * float2int);
        node.positionZ = (int)(transfrom.position.z * float2int);

        node.rotationX = (short)(Mathf.DeltaAngle(0f, transfrom.rotation.eulerAngles.x) * float2int);
        node.rotationY = (short)(Mathf.DeltaAngle(0f, transfrom.rotation.eulerAngles.y) * float2int);
        node.rotationZ = (short)(Mathf.DeltaAngle(0f, transfrom.rotation.eulerAngles.z) * float2int);

        node.scaleX = (short)(transfrom.localScale.x * float2int);
        node.scaleY = (short)(transfrom.localScale.y * float2int);
        node.scaleZ = (short)(transfrom.localScale.z * float2int);
    }
    //序列化所有Maps信息
    public static void SerializeMaps(SceneNodeMap maps, ref BinaryWriter bw)
    {
        // Header is the tag string, then the version int, which CheckVersion reads first.
        // BinaryWriter.Write(string) emits a 7-bit variable-length byte count followed by UTF-8
        // bytes, the form GetString decodes.
        bw.Write(mapName);
        bw.Write(version);

        bw.Write(maps.sceneName);
        bw.Write(maps.publicName);
        bw.Write(maps.PublicPrefabCount);

        var count = maps.publicPrefabs.Count;
        foreach (PublicPrefabNode item in maps.publicPrefabs)
        {
            bw.Write(item.name);
            // The node count goes before the records, and the loop uses the same value, so a
            // prefab reporting 0 writes no records.
            bw.Write(item.NodesLength);
            var publicPrefabsLength = item.NodesLength;
            for (int i = 0; i < publicPrefabsLength; i++)
            {
                // Array elements are variables, so an element can be passed by ref even though
                // item is a foreach copy of the struct.
                SerializePublicNode(ref item.nodes[i], ref bw);
            }
           
        }

        // Scene-effect section mirrors the public one, but records go through SerializeNode
        // without renderer fields.
        bw.Write(maps.sceneEffectName);
        bw.Write(maps.SceneEffectPrefabCount);
        count = maps.sceneEffectPrefabs.Count;

        foreach (SceneEffectPrefabNode item in maps.sceneEffectPrefabs)
        {
            bw.Write(item.name);
            bw.Write(item.NodesLength);
            var sceneEffectPrefabsLength = item.NodesLength;
            for (int i = 0; i < sceneEffectPrefabsLength; i++)
            {
                SerializeNode(ref item.nodes[i], ref bw);
            }
        }
    }
    //检查版本号
    public static int CheckVersion(ref byte[] bytes, int index, out bool isInvalid)
    {
        // Reads the tag and version at index. The file is marked invalid when its tag does not
        // contain mapName (a substring test) or its version is newer than SceneNodeMap.version;
        // equal or older versions pass. Returns the offset after the header.
        isInvalid = false;
        string fileName;
        index = SceneNodeMap.GetString(ref bytes, index, out fileName);
        if (!fileName.Contains(mapName))
        {
            isInvalid = true;
        }
        int version;
        index = SceneNodeMap.GetInt(ref bytes, index, out version);
        if (version > SceneNodeMap.version)
        {
            isInvalid = true;
        }
        return index;
    }
    //反序列化Maps信息
    public static void DeserializeMaps(out SceneNodeMap maps, int byteLength, ref BinaryReader br)
    {
        // The map is created first, so callers receive an empty map with default names even when
        // the method returns early.
        maps = new SceneNodeMap();

        int index = 0;
        // Exactly byteLength bytes are taken from the reader; every offset below indexes this
        // array, not the stream.
        var bytes = br.ReadBytes(byteLength);

        bool isInvalid = true;
        //  1.检查版本号信息
        index = SceneNodeMap.CheckVersion(ref bytes, index, out isInvalid);
        // On a rejected header an error is logged and parsing stops.
        if (isInvalid)
        {
            Debug.LogError("序列化场景失败！！！严重问题");
            return;
        }

        string sceneName;
        index = SceneNodeMap.GetString(ref bytes, index, out sceneName);
        maps.sceneName = sceneName;
        string publicName;
        index = SceneNodeMap.GetString(ref bytes, index, out publicName);
        maps.publicName = publicName;

        short PublicPrefabCount;
        // Counts are read as short; zero or negative values skip the loop.
        index = SceneNodeMap.GetShort(ref bytes, index, out PublicPrefabCount);

        for (int publicMapCount = 0; publicMapCount < PublicPrefabCount; publicMapCount++)
        {
            // Once the offset reaches the end, the public loop stops; the scene-effect name and
            // count read after it then come back as empty and 0.
            if (IsInvalid(ref bytes, index))
            {
                Debug.Log("解析地图文件出错");
                break;
            }

            string prefabName;
            index = SceneNodeMap.GetString(ref bytes, index, out prefabName);
            if (prefabName == null)
            {
                Debug.LogError("Prefab 获取失败! 名字：" + prefabName);
                continue;
            }

            PublicPrefabNode publicNodes = new PublicPrefabNode();

            publicNodes.name = prefabName;

            short nodesLength;
            index = SceneNodeMap.GetShort(ref bytes, index, out nodesLength);

            // The array is sized from the stored count; each record read advances index and fills
            // one slot.
            publicNodes.nodes = new PublicSubNode[nodesLength];
            for (int nodeIndex = 0; nodeIndex < nodesLength; nodeIndex++)
            {
                var subNode = new PublicSubNode();
                index = SceneNodeMap.DeserializePublicNode(ref bytes, index, ref subNode);

                publicNodes.nodes[nodeIndex] = subNode;
            }
            maps.publicPrefabs.Add(publicNodes);
        }

        string sceneEffectName;
        // Read only after every public prefab, matching SerializeMaps order.
        index = SceneNodeMap.GetString(ref bytes, index, out sceneEffectName);
        maps.sceneEffectName = sceneEffectName;

        short sceneEffectCount;
        index = SceneNodeMap.GetShort(ref bytes, index, out sceneEffectCount);
        for (int sceneMapCount = 0; sceneMapCount < sceneEffectCount; sceneMapCount++)
        {
            if (IsInvalid(ref bytes, index))
            {
                Debug.Log("解析地图文件出错");
                break;
            }

            string prefabName;
            index = SceneNodeMap.GetString(ref bytes, index, out prefabName);
            if (prefabName == null) { Debug.LogError("Prefab 获取失败! 名字：" + prefabName); continue; }

            SceneEffectPrefabNode sceneNodes = new SceneEffectPrefabNode();
            sceneNodes.name = prefabName;

            short posCount;
            index = SceneNodeMap.GetShort(ref bytes, index, out posCount);

            sceneNodes.nodes = new SubNode[posCount];

            for (int posIndex = 0; posIndex < posCount; posIndex++)
            {
                var subNode = new SubNode();
                index = SceneNodeMap.DeserializeNode(ref bytes, index, ref subNode);
                sceneNodes.nodes[posIndex] = subNode;
            }
            maps.sceneEffectPrefabs.Add(sceneNodes);
        }
    }

    /// <summary>
    /// Defines the public record layout: 3 ints, 6 shorts, a bool, an int and 4 floats
    /// (12+12+1+4+16 = 45 bytes), then the sort-layer string. DeserializePublicNode reads in this
    /// exact order.
    /// </summary>
    public static void SerializePublicNode(ref PublicSubNode obj, ref BinaryWriter bw)
    {
        bw.Write(obj.positionX);
        bw.Write(obj.positionY);
        bw.Write(obj.positionZ);
        bw.Write(obj.rotationX);
        bw.Write(obj.rotationY);
        bw.Write(obj.rotationZ);
        bw.Write(obj.scaleX);
        bw.Write(obj.scaleY);
        bw.Write(obj.scaleZ);
        bw.Write(obj.isStatic);

        bw.Write(obj.lightMapIndex);
        bw.Write(obj.lightMapOffsetX);
        bw.Write(obj.lightMapOffsetY);
        bw.Write(obj.lightMapOffsetZ);
        bw.Write(obj.lightMapOffsetW);

        bw.Write(obj.renderSortLayer);
    }

    /// <summary>
    /// Fills tempNode's fields directly through out arguments in SerializePublicNode's order and
    /// returns the offset after the sort-layer string.
    /// </summary>
    public static int DeserializePublicNode(ref byte[] bytes, int index, ref PublicSubNode tempNode)
    {
        index = SceneNodeMap.GetInt(ref bytes, index, out tempNode.positionX);
        index = SceneNodeMap.GetInt(ref bytes, index, out tempNode.positionY);
        index = SceneNodeMap.GetInt(ref bytes, index, out tempNode.positionZ);
        index = SceneNodeMap.GetShort(ref bytes, index, out tempNode.rotationX);
        index = SceneNodeMap.GetShort(ref bytes, index, out tempNode.rotationY);
        index = SceneNodeMap.GetShort(ref bytes, index, out tempNode.rotationZ);
        index = SceneNodeMap.GetShort(ref bytes, index, out tempNode.scaleX);
        index = SceneNodeMap.GetShort(ref bytes, index, out tempNode.scaleY);
        index = SceneNodeMap.GetShort(ref bytes, index, out tempNode.scaleZ);
        index = SceneNodeMap.GetBool(ref bytes, index, out tempNode.isStatic);

        index = SceneNodeMap.GetInt(ref bytes, index, out tempNode.lightMapIndex);
        index = SceneNodeMap.GetFloat(ref bytes, index, out tempNode.lightMapOffsetX);
        index = SceneNodeMap.GetFloat(ref bytes, index, out tempNode.lightMapOffsetY);
        index = SceneNodeMap.GetFloat(ref bytes, index, out tempNode.lightMapOffsetZ);
        index = SceneNodeMap.GetFloat(ref bytes, index, out tempNode.lightMapOffsetW);

        index = SceneNodeMap.GetString(ref bytes, index, out tempNode.renderSortLayer);
        return index;
    }
    
    /// <summary>
    /// Plain record layout: 3 ints and 6 shorts, 24 bytes, read back by DeserializeNode.
    /// </summary>
    public static void SerializeNode(ref SubNode obj, ref BinaryWriter bw)
    {
        bw.Write(obj.positionX);
        bw.Write(obj.positionY);
        bw.Write(obj.positionZ);
        bw.Write(obj.rotationX);
        bw.Write(obj.rotationY);
        bw.Write(obj.rotationZ);
        bw.Write(obj.scaleX);
        bw.Write(obj.scaleY);
        bw.Write(obj.scaleZ);
    }

    /// <summary>
    /// Reads the 24-byte plain record in SerializeNode's order and returns the offset after it.
    /// </summary>
    public static int DeserializeNode(ref byte[] bytes, int index, ref SubNode tempNode)
    {
        index = SceneNodeMap.GetInt(ref bytes, index, out tempNode.positionX);
        index = SceneNodeMap.GetInt(ref bytes, index, out tempNode.positionY);
        index = SceneNodeMap.GetInt(ref bytes, index, out tempNode.positionZ);
        index = SceneNodeMap.GetShort(ref bytes, index, out tempNode.rotationX);
        index = SceneNodeMap.GetShort(ref bytes, index, out tempNode.rotationY);
        index = SceneNodeMap.GetShort(ref bytes, index, out tempNode.rotationZ);
        index = SceneNodeMap.GetShort(ref bytes, index, out tempNode.scaleX);
        index = SceneNodeMap.GetShort(ref bytes, index, out tempNode.scaleY);
        index = SceneNodeMap.GetShort(ref bytes, index, out tempNode.scaleZ);
        return index;
    }

    //反序列化组件
    public static int GetString(ref byte[] bytes, int index, out string str)
    {
        // Like every Get* helper, this checks only the start offset; past the end it returns
        // bytes.Length, so later calls also fall into this branch.
        if (IsInvalid(ref bytes, index))
        {
            str = string.Empty;
            return bytes.Length;
        }
        // Decodes the 7-bit length prefix: each byte adds its low 7 bits, and a set high bit means
        // another byte follows. E.g. 0x96 0x01 gives 22 | (1 << 7) = 150.
        int length = 0;
        int shift = 0;
        byte b;
        do
        {
            b = bytes[index++];
            length |= (b & 0x7F) << shift;
            shift += 7;
        } while ((b & 0x80) != 0);
        // Copies length bytes after the prefix, decodes them as UTF-8 and returns the offset past
        // them.
        byte[] tempstring = new byte[length];
        Array.Copy(bytes, index, tempstring, 0, tempstring.Length);
        str = System.Text.Encoding.UTF8.GetString(tempstring);
        return index += length;
    }

    public static int GetByte(ref byte[] bytes, int index, out byte num)
    {
        if (IsInvalid(ref bytes, index))
        {
            num = 0;
            return bytes.Length;
        }
        num = bytes[index];
        return index += 1;
    }

    public static int GetShort(ref byte[] bytes, int index, out short num)
    {
        if (IsInvalid(ref bytes, index))
        {
            num = 0;
            return bytes.Length;
        }
        // Copies two bytes at index and converts them with BitConverter.ToInt16.
        int length = 2;
        byte[] tempbyte = new byte[length];
        Array.Copy(bytes, index, tempbyte, 0, tempbyte.Length);
        num = System.BitConverter.ToInt16(tempbyte, 0);
        return index += length;
    }

    public static int GetInt(ref byte[] bytes, int index, out int num)
    {
        if (IsInvalid(ref bytes, index))
        {
            num = 0;
            return bytes.Length;
        }
        int length = 4;
        byte[] tempbyte = new byte[length];
        Array.Copy(bytes, index, tempbyte, 0, tempbyte.Length);
        num = System.BitConverter.ToInt32(tempbyte, 0);
        return index += length;
    }

    public static int GetFloat(ref byte[] bytes, int index, out float num)
    {
        if (IsInvalid(ref bytes, index))
        {
            num = 0;
            return bytes.Length;
        }
        int length = 4;
        byte[] tempbyte = new byte[length];
        Array.Copy(bytes, index, tempbyte, 0, tempbyte.Length);
        num = System.BitConverter.ToSingle(tempbyte, 0);
        return index += length;
    }

    /// <summary>
    /// True when the offset is at or past the end; negative offsets are not tested.
    /// </summary>
    public static bool IsInvalid(ref byte[] bytes, int index)
    {
        if (index >= bytes.Length)
        { 
            return true;
        }
        return false;
    }

    public static int GetBool(ref byte[] bytes, int index, out bool value)
    {
        if (IsInvalid(ref bytes, index))
        {
            value = false;
            return bytes.Length;
        }

        byte[] tempbyte = new byte[1];
        Array.Copy(bytes, index, tempbyte, 0, tempbyte.Length);
        // Reads one byte; BitConverter.ToBoolean treats any non-zero byte as true.
        value = System.BitConverter.ToBoolean(tempbyte, 0);
        return index += 1;
    }

    /// <summary>
    /// Scene-effect prefab group: a name with its plain transform records. As a struct it is copied
    /// by value, but copies share the same nodes array.
    /// </summary>
    public struct SceneEffectPrefabNode
    {
        public string name;
        public SubNode[] nodes;

        public short NodesLength
        {
            get
            {
                // At 32767 or more nodes the length reports 0.
                if (nodes.Length >= short.MaxValue)
                {
                    return 0;
                }

                return (short)this.nodes.Length;
            }
        }

    }

    /// <summary>
    /// Public prefab group holding PublicSubNode records, with the same NodesLength rule.
    /// </summary>
    public struct PublicPrefabNode
    {
        public string name;
        public PublicSubNode[] nodes;

        public short NodesLength
        {
            get
            {
                if (nodes.Length >= short.MaxValue)
                {
                    return 0;
                }

                return (short)this.nodes.Length;
            }
        }
    }
}
