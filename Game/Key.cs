/*
 * Identifies a loaded resource by its name and type, so it can serve as a dictionary or set key.
 */
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Ionic.Zlib;
using GZipStream = Ionic.Zlib.GZipStream;

// 资源key类
public class Key{
    public string name;
    public LoadResType type;
    public Key(string name, LoadResType type){
        this.name = name;
        this.type = type;
    }

    /// <summary>
    /// Equal keys give equal hashes. A null name hashes to -1 whatever the type.
    /// </summary>
    public override int GetHashCode(){
        if (name == null){
            return -1;
        }
        return name.GetHashCode() + type.GetHashCode();
    }

    public override bool Equals(object obj){
        Key o = (Key)obj;
        if(name == o.name && type == o.type){
            return true;
        }
        return false;
    }
}
