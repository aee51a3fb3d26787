/*
 * Wraps a CoreBlob so it can be handed out as IBinaryData, forwarding length, stream and array
 * operations to the blob, while GetStream translates a FileMode into the blob's read, write or
 * append mode.
 */
using System;
using System.IO;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class BinaryData : IBinaryData
  {
    private readonly CoreBlob  m_CoreBlob;

    public BinaryData(CoreBlob coreBlob)
    {
      m_CoreBlob = coreBlob;
    }

    #region System.Object

    public override bool  Equals(object obj)
    {
      BinaryData  binaryData = obj as BinaryData;
      return  binaryData != null && m_CoreBlob.Equals(binaryData.m_CoreBlob);
    }

    public override int  GetHashCode()
    {
      return  m_CoreBlob.GetHashCode();
    }

    public override string  ToString()
    {
      return  string.Format("{0}(Length={1})", GetType().Name, Length.ToString());
    }

    #endregion

    public CoreBlob  CoreBlob { get { return m_CoreBlob; } }

    #region IBinaryData

    public long  Length
    {
      get
      {
        return  m_CoreBlob.Length;
      }
    }

    public long  MaxLength
    {
      get
      {
        return  m_CoreBlob.MaxLength;
      }
    }

    /// <summary>
    /// Open and OpenOrCreate both map to read mode, and CreateNew, Create and Truncate map to write
    /// mode, so the blob never sees FileMode itself. Any other value, such as an integer cast
    /// outside the enum, throws ArgumentException. access is passed through unchanged.
    /// </summary>
    public Stream  GetStream(FileMode mode, FileAccess access)
    {
      BlobMode  blobMode;
      switch (mode)
      {
      case FileMode.Open:         blobMode = BlobMode.Read;   break;
      case FileMode.OpenOrCreate: blobMode = BlobMode.Read;   break;
      case FileMode.CreateNew:    blobMode = BlobMode.Write;  break;
      case FileMode.Create:       blobMode = BlobMode.Write;  break;
      case FileMode.Truncate:     blobMode = BlobMode.Write;  break;
      case FileMode.Append:       blobMode = BlobMode.Append; break;
      default: throw new ArgumentException("Invalid mode argument");
      }

      return  m_CoreBlob.GetStream(blobMode, access);
    }

    public byte[]  ReadToArray()
    {
      return  m_CoreBlob.ReadToArray();
    }

    public void  WriteFromArray(byte[] array)
    {
      m_CoreBlob.WriteFromArray(array);
    }

    public void  SetLength(long length)
    {
      m_CoreBlob.SetLength(length);
    }

    #endregion
  }
}
