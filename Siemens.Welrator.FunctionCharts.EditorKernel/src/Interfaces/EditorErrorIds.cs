using System;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Class EditorErrorIds
	/// </summary>
	public class EditorErrorIds
	{
		/// <summary>
		/// which editor (CFC or SFC)
		/// </summary>
		///
		public enum Editor
		{
			/// <summary>
			/// default is undefined
			/// </summary>
			Undef,
			/// <summary>
			/// CFC editor
			/// </summary>
			Cfc,
			/// <summary>
			/// SFC editor
			/// </summary>
			Sfc
		};

		/// <summary>
		/// Enum ErrorLevel
		/// </summary>
		///
		public enum ErrorLevel
		{
			/// <summary>
			/// no error, only used if flag is set
			/// </summary>
			NoError					= 0,
			/// <summary>
			/// fatal error
			/// </summary>
			FatalError				= 1,
			/// <summary>
			/// error
			/// </summary>
			Error					= 2,
			/// <summary>
			/// warning
			/// </summary>
			Warning					= 4
		}

		/// <summary>
		/// Enum Ids
		/// </summary>
		///
		public enum Ids
		{
			/// <summary>
			/// default id, not used
			/// </summary>
			None = 0,
			/// <summary>
			/// important(!) error id with general error message: UTTICommonErrorMessages::Text::GENERAL_ERROR
			/// </summary>
			GeneralError = 1,
			/// <summary>
			/// important(!) error id with general error message: UTTICommonErrorMessages::Text::INTERNAL_ERROR
			/// </summary>
			InternalError = 2,
			/// <summary>
			/// important(!) error id with general error message: UTTICommonErrorMessages::Text::METHOD_NOT_SUPPORTED
			/// </summary>
			MethodNotSupported = 3,
			/// <summary>
			/// important(!) error id with general error message: UTTICommonErrorMessages::Text::OPTION_NOT_SUPPORTED
			/// </summary>
			OptionNotSupported = 4,
			/// <summary>
			/// important(!) error id with general error message: UTTICommonErrorMessages::Text::METHOD_INVALID
			/// </summary>
			MethodInvalid = 5,

			/// <summary>
			/// error id: means that the control object has not been created correctly
			/// </summary>
			ErrorCreatingControl = 6,
			/// <summary>
			/// error id: means no layout information has been loaded
			/// </summary>
			NoLayout = 7,
			/// <summary>
			/// error id: means the loaded layout is not complete
			/// </summary>
			LayoutNotComplete = 8,
			/// <summary>
			/// general error id: the child position percentage setting is invalid
			/// </summary>
			ChildPositionPercentage = 9,
			/// <summary>
			/// general error id: the child alignment setting is invalid
			/// </summary>
			ChildAlignment = 10,
			/// <summary>
			/// general error id: a layout area is not within its parent layout area
			/// </summary>
			LayoutParentPosition = 11,
			/// <summary>
			/// general error id: a layout type of a layout description has wrong format (no !fcp? namespace)
			/// </summary>
			InternalTypeUndef = 12,
			/// <summary>
			/// general error id: an object should have a Name attribute
			/// </summary>
			InternalObjectWithoutName = 13,
			/// <summary>
			/// general error id: a type definition has missing attributes
			/// </summary>
			InternalTypeMissingAttributes = 14,
			/// <summary>
			/// general error id: a type definition has too much attributes
			/// </summary>
			InternalTypeTooMuchAttributes = 15,
			/// <summary>
			/// general error id: a type definition was not found
			/// </summary>
			LayoutNotFound = 16,
			/// <summary>
			/// general error id: condition missing
			/// </summary>
			ConditionMissing = 17,

			/// <summary>
			/// general error id: a layout area has too different child count than instances
			/// </summary>
			InvalidNumberOfChildNodes = 18,
			/// <summary>
			/// general error id: error while loading layout from file, there is no content
			/// </summary>
			NoContent = 19,
			/// <summary>
			/// general error id: error while loading layout from file, there is something wrong in the header
			/// </summary>
			HeaderIncomplete = 20,
			/// <summary>
			/// general error id: there is something wrong within one of the children area elements
			/// </summary>
			ChildAreaIncomplete = 21,
			/// <summary>
			/// general error id: something wrong with the attributes of one of the children area elements
			/// </summary>
			ChildAreaAttrIncomplete = 22,
			/// <summary>
			/// general error id: convert tool for RouterSetting failed
			/// </summary>
			InvalidRouterNode = 23,
			/// <summary>
			/// general error id: if more one sep. colors are defined for the same context
			/// </summary>
			MultipleColorValues = 24,
			/// <summary>
			/// general error id: any a node is invalid mostly in RouterSeting children nodes
			/// </summary>
			InvalidNode = 25,
			/// <summary>
			/// general error id: a layout area RouterSetting is not complete
			/// </summary>
			RouterNodeIncomplete = 26,
			/// <summary>
			/// general error id: RouterItems element is missing
			/// </summary>
			NoRouterItem = 27,
			/// <summary>
			/// general error id: failed to convert RouterSetting 
			/// </summary>
			CannotConvert = 28,
			/// <summary>
			/// general error id: xml node 'version' is missing || has some error while parsing the document content
			/// </summary>
			NoOrInvalidVersion = 29,
			/// <summary>
			/// general error id: xml version &lt; previous version i.e. '1.0' &lt; '2.0'
			/// </summary>
			WrongVersion = 30,
			/// <summary>
			/// general error id: schema validation failed.
			/// </summary>
			SchemaValidationError = 31,
			InvalidNumber = 32,
		};
	}
}
