using System;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	#region Exception definition

	/// <summary>
	/// Base of all editor errors. The shown text comes from Message, not from the base Exception
	/// message, and it always ends with the location where the error was raised.
	/// </summary>
	[Serializable()]
	public abstract class EsException : Exception
	{
        #region Members

        /// <summary>
        /// Class, Method and Number are used only to build the location text added to the
        /// parameters.
        /// </summary>
        private struct Location
        {
			public string Class;
			public string Method;
			public string Number;
		}


		EditorErrorIds.Ids					m_TextId;
		EditorErrorIds.ErrorLevel			m_Level;
		EditorErrorIds.Editor				m_Editor;
		object[]							m_Parameters;
		bool								m_CanContinue;
		Location							m_Location;

		#endregion Members


		#region Constructors
		
		/*!
			\brief Simple constructor
			\param textId is the id to find the text in the UserText table. 
			\param level is the level of the exception. See enum ErrorLevel.
			\param canContinue says if the exception was error while e.g. loading a chart and the process should be interrupted or not
			
		*/

		public EsException(
			EditorErrorIds.Ids textId,
			EditorErrorIds.ErrorLevel level,
			bool canContinue,
			EditorErrorIds.Editor editor,
			string className,
			string method,
			string number
			)
		{
			Init(textId,level,canContinue,editor,className,method,number,null);
		}

		/*!
			\brief Simple constructor
			\param textId is the id to find the text in the UserText table. 
			\param level is the level of the exception. See enum ErrorLevel.
			\param canContinue says if the exception was error while e.g. loading a chart and the process should be interrupted or not
			\param parameters are the parameters which should replace the place holders in the user text
		*/

		public EsException(
			EditorErrorIds.Ids textId,
			EditorErrorIds.ErrorLevel level,
			bool canContinue,
			EditorErrorIds.Editor editor,
			string className,
			string method,
			string number,
			params object[] parameters
			)
		{
			Init(textId,level,canContinue,editor,className,method,number,parameters);
		}

		
		/*!
			\brief Constructor with inner exception
			\param textId is the id to find the text in the UserText table. 
			\param level is the level of the exception. See enum ErrorLevel.
			\param canContinue says if the exception was error while e.g. loading a chart and the process should be interrupted or not
			\param parameters are the parameters which should replace the place holders in the user text
			\param innerException is the exception which caused this exception 

		*/
		public EsException(
			EditorErrorIds.Ids textId,
			EditorErrorIds.ErrorLevel level,
			bool canContinue,
			EditorErrorIds.Editor editor,
			string className,
			string method,
			string number,
			Exception innerException,
			params object[] parameters
			)
			: base("",innerException)
		{
			Init(textId,level,canContinue,editor,className,method,number,parameters);
		}

		private void Init(
			EditorErrorIds.Ids textId,
			EditorErrorIds.ErrorLevel level, 
			bool canContinue, 
			EditorErrorIds.Editor editor, 
			string className,
			string method,
			string number,
			object[] parameters
			)
		{

			m_TextId = textId;
			m_Level = level;
			m_CanContinue = canContinue;
			
			// The parameter array is always one longer than the caller's parameters, and the last
			// slot holds the location text. With two caller parameters the location is at index 2;
			// with none it is at index 0.
			if(parameters == null)
			{
				m_Parameters = new object[1];
			}
			else
			{
				m_Parameters = new object[parameters.Length + 1];
				for(int i = 0; i < parameters.Length; ++i)
				{
					m_Parameters[i] = parameters[i];
				}
			}
			m_Editor = editor;
			m_Location = new Location();
			m_Location.Class = className;
			m_Location.Method = method;
			m_Location.Number = number;
            m_Parameters[m_Parameters.Length - 1] = "\nLocation: FunctionCharts.EditorKernel /  " + m_Location.Class + " / " + m_Location.Method + " / " + m_Location.Number;

        }

        #endregion Constructors


        #region Properties

        internal EditorErrorIds.Ids TextId
		{
			get
			{
				return m_TextId;
			}
		}

		internal EditorErrorIds.Editor Editor
		{
			get
			{
				return m_Editor;
			}
		}

		internal EditorErrorIds.ErrorLevel ErrorLevel
		{
			get
			{
				return m_Level;
			}
		}


		public override string Message
		{
			get
			{
                // InvalidNumber gives an empty message and no text lookup.
                if(m_TextId != EditorErrorIds.Ids.InvalidNumber)
				{
					// The text is looked up by the enum member name against EditorErrorIds, and
					// m_Parameters fills its placeholders.
					MultiLanguageString errorMsg = new MultiLanguageString(m_TextId.ToString(), typeof(EditorErrorIds), m_Parameters);
					if(errorMsg != null)
					{
						return errorMsg.ToString();
					}
				}

				return "";
			}

		}

		#endregion Properties


		#region Methods

		/*!
			\brief terurns true if this exception was error while e.g. loading a chart and the process should be NOT interrupted, otherwise returns false
		*/

		public bool CanContinue()
		{
			return m_CanContinue;
		}

        #endregion Methods

    }	// class EsException

	#endregion Exception definition


	#region EsArgumentException Exception

	[Serializable()]
	internal class EsArgumentException : EsException
	{
		/// <summary>
		/// Without a text id, an argument error reports InternalError at Error level.
		/// </summary>
		public EsArgumentException(
			bool canContinue,
			EditorErrorIds.Editor editor,
			string className,
			string method,
			string number
			)
			: base(
			EditorErrorIds.Ids.InternalError,
			EditorErrorIds.ErrorLevel.Error,
			canContinue,
			editor,
			className,
			method,
			number
			)
		{}

		public EsArgumentException(
			EditorErrorIds.Ids textId,
			EditorErrorIds.ErrorLevel level, 
			bool canContinue, 
			EditorErrorIds.Editor editor, 
			string className,
			string method,
			string number
			)
			: base(
			textId,
			level,
			canContinue,
			editor,
			className,
			method,
			number
			)
		{}

		public EsArgumentException(
			EditorErrorIds.Ids textId,
			EditorErrorIds.ErrorLevel level, 
			bool canContinue, 
			EditorErrorIds.Editor editor, 
			string className,
			string method,
			string number,
			params object[] parameters
			)
			: base(
			textId,
			level,
			canContinue,
			editor,
			className,
			method,
			number,
			parameters
			)
		{}
	}	// EsArgumentException

	#endregion EsArgumentException Exception


	#region ElementException

	/// <summary>
	/// Always FatalError, never continuable, and always for the Cfc editor. concernedObject is the
	/// only caller parameter, so the location text follows it at index 1.
	/// </summary>
	[Serializable()]
	internal class WEElementFactoryException : EsException
	{

		public WEElementFactoryException(
			EditorErrorIds.Ids errorId, 
			string concernedObject,
			Exception innerException, 
			string className,
			string method, 
			string number)
			: base(errorId, EditorErrorIds.ErrorLevel.FatalError, false, EditorErrorIds.Editor.Cfc, className, method, number, innerException, concernedObject)
		{}

	}	// ElementException

	#endregion ElementException


	#region EsGeneralException Exception

	[Serializable()]
	internal class EsGeneralException : EsException
	{
		public EsGeneralException(
			bool canContinue,
			EditorErrorIds.Editor editor,
			string className,
			string method,
			string number
			)
			: base(
			EditorErrorIds.Ids.GeneralError,
			EditorErrorIds.ErrorLevel.Error,
			canContinue,
			editor,
			className,
			method,
			number
			)
		{}

		/// <summary>
		/// innerException must not be null: its Message is read while the base call is built and
		/// becomes the only parameter.
		/// </summary>
		public EsGeneralException(
			bool canContinue,
			EditorErrorIds.Editor editor,
			string className,
			string method,
			string number,
			Exception innerException
			)
			: base(
			EditorErrorIds.Ids.GeneralError,
			EditorErrorIds.ErrorLevel.Error,
			canContinue,
			editor,
			className,
			method,
			number,
			innerException,
			innerException.Message
			)
		{}
	}	// EsGeneralException

	#endregion EsGeneralException Exception


	#region EsNotSupportedException Exception

	[Serializable()]
	internal class EsNotSupportedException : EsException
	{

		public EsNotSupportedException(
			EditorErrorIds.Ids errorId,
			EditorErrorIds.ErrorLevel level, 
			bool canContinue, 
			EditorErrorIds.Editor editor, 
			string className,
			string method,
			string number,
			params object[] parameters)
			:base(
			errorId,
			level, 
			canContinue, 
			editor, 
			className,
			method,
			number,
			parameters)
		{
		}
	}	// EsNotSupportedException

	#endregion EsNotSupportedException Exception


	#region EsNullReferenceException Exception

	[Serializable()]
	internal class EsNullReferenceException : EsException
	{
		/// <summary>
		/// Reported like an argument error: InternalError at Error level.
		/// </summary>
		public EsNullReferenceException(
			bool canContinue,
			EditorErrorIds.Editor editor,
			string className,
			string method,
			string number
			)
			: base(
			EditorErrorIds.Ids.InternalError,
			EditorErrorIds.ErrorLevel.Error,
			canContinue,
			editor,
			className,
			method,
			number
			)
		{}
	}	// EsNullReferenceException

	#endregion EsNullReferenceException Exception
}
