using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Siemens.Automation.ObjectFrame.Data;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;

namespace Siemens.Welrator.FunctionCharts.CoreModel
{
[Serializable]
[GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
[StructLayout(LayoutKind.Sequential)]
internal struct InstanceValue : IStructureData, IDynamicTypeInfo, ICopyOnModifySupport, ICopyOnModifySupport<InstanceValue>, ISerializable, IComparable, IManagedMemoryInfo, IEquatable<InstanceValue>, IComparable<InstanceValue>
{
	private string m_Content;

	private bool m_Valid;

	int IStructureData.ElementCount => 2;

	public string Content
	{
		get{
			return m_Content;
		}
		set{
			var paramContent = value;
			if (paramContent != null && paramContent.Length > 256)
			{
				throw new ArgumentOutOfRangeException("value", "Content");
			}
			this.m_Content = NormalizationHelper.Normalize(paramContent);
		}
	}

	public bool Valid
	{
		get{
			return m_Valid;
		}
		set{
			this.m_Valid = value;
		}
	}

	public InstanceValue(string paramContent, bool paramValid)
	{
		if (paramContent != null && paramContent.Length > 256)
		{
			throw new ArgumentOutOfRangeException("paramContent", paramContent);
		}
		this.m_Content = NormalizationHelper.Normalize(paramContent);
		this.m_Valid = paramValid;
	}

	public InstanceValue(SerializationInfo info, StreamingContext context)
	{
		if (info == null)
		{
			throw new ArgumentNullException("info");
		}
		m_Content = (string)info.GetValue("0", typeof(string));
		m_Valid = (bool)info.GetValue("1", typeof(bool));
	}

	void IStructureData.GetData(object[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException("data");
		}
		data[0] = m_Content;
		data[1] = m_Valid;
	}

	void IStructureData.SetData(object[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException("data");
		}
		if (data[0] != null)
		{
			m_Content = (string)data[0];
		}
		if (data[1] != null)
		{
			m_Valid = (bool)data[1];
		}
	}

	void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
	{
		if (info == null)
		{
			throw new ArgumentNullException("info");
		}
		info.AddValue("0", m_Content);
		info.AddValue("1", m_Valid);
	}

	IDataTypeInfo IDynamicTypeInfo.GetDataType(IMetaInfo meta)
	{
		if (meta == null)
		{
			throw new ArgumentNullException("meta");
		}
		IMetaInfoSupport obj = meta as IMetaInfoSupport;
		return obj.GetCustomDataType(GeneratedCodeHelper.CreateCustomDataTypeId(5267457u));
	}

	object ICopyOnModifySupport.Clone()
	{
		return ((ICopyOnModifySupport<InstanceValue>)this).Clone();
	}

	InstanceValue ICopyOnModifySupport<InstanceValue>.Clone()
	{
		return this;
	}

	void ICopyOnModifySupport.RemoveFromMemory()
	{
	}

	public int CompareTo(object obj)
	{
		var returnValue = 0;
		if (obj == null)
		{
			returnValue = 1;
		}
		else
		{
			InstanceValue target = (InstanceValue)obj;
			returnValue = CompareTo(target);
		}
		return returnValue;
	}

	public int CompareTo(InstanceValue o)
	{
		var returnValue = 0;
		returnValue = GeneratedCodeHelper.CompareStrings(returnValue, m_Content, o.m_Content);
		if (returnValue == 0)
		{
			returnValue = Comparer.Default.Compare(m_Valid, o.m_Valid);
		}
		return returnValue;
	}

	int IManagedMemoryInfo.GetEstimatedSize()
	{
		var returnValue = GeneratedCodeHelper.AlignedSize(1);
		returnValue += IntPtr.Size + GeneratedCodeHelper.EstimateSizeOfString(m_Content);
		return returnValue;
	}

	public override bool Equals(object obj)
	{
		if (obj == null || obj.GetType() != GetType())
		{
			return false;
		}
		return Equals((InstanceValue)obj);
	}

	public bool Equals(InstanceValue obj)
	{
		var returnValue = true;
		returnValue = GeneratedCodeHelper.EquateStrings(returnValue, m_Content, obj.m_Content);
		returnValue = GeneratedCodeHelper.EquateStructureMembers(returnValue, m_Valid, obj.m_Valid);
		return returnValue;
	}

	public override int GetHashCode()
	{
		var returnValue = 0;
		if (m_Content != null)
		{
			returnValue += m_Content.GetHashCode();
		}
		returnValue += m_Valid.GetHashCode();
		return returnValue;
	}
}
}
