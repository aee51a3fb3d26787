/*
 * Builds and parses the string keys, called expandos, under which micro object data is stored on a
 * host, and the short keys of single attributes. Each number is written in a base-64 alphabet of
 * digits, letters, '^' and '~', with leading zero digits dropped. An expando is TypeId:InstanceId,
 * optionally followed by '.ElementId' and then '+Key'. DecodeExpando reverses EncodeExpando and
 * returns a default ElementDescriptor for malformed input. Links.Write uses a decoded ElementId of
 * 0 to tell an object's own entry from a relation entry.
 */
using System;
using System.Text;

namespace Siemens.Automation.MicroFrame
{
    internal static class Encoder
    {
        #region Implementation Fields

        /// <summary>
        /// Neither key contains ':', so neither can equal an expando from EncodeExpando, which
        /// always writes one.
        /// </summary>
        public const string IdCountExpando = "$";
        public const string RefCountExpando = "#";

		/// <summary>
		/// The index is the 6-bit digit value: '0' is 0, 'A' is 10, 'a' is 36 and '~' is 63.
		/// </summary>
		const string s_Encoding = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz^~";

        #endregion

        #region Encoding

        public static string GetObjectExpando( LocalObjectId id )
        {
            return EncodeExpando( id, 0, null );
        }

        public static string GetAttributeKey( MicroAttributeId attributeId )
        {
            StringBuilder stringBuilder = new StringBuilder( 4 );
            EncodeValue( stringBuilder, attributeId.Bits );
            return stringBuilder.ToString();
        }

        public static string GetAttributeSetExpando( LocalObjectId id, MicroAttributeSetId attributeSetId )
        {
            return EncodeExpando( id, attributeSetId.Bits, null );
        }

        public static string GetRelationExpando( LocalObjectId id, MicroRelationId relationId )
        {
         // Note that the attribute "0" and relation "#" do not conflict since we use '.' as
         // a delimiter between TypeId:InstanceId and AttributeId resp. RelationId.
            int relationBits = relationId.Bits == -1 ? 0 : relationId.Bits;
            // A relation bits value of -1 becomes 0, so no '.' part is written and the result
            // equals GetObjectExpando for the same ID.
            return  EncodeExpando( id, relationBits, null );
        }

        /// <summary>
        /// An elementId of 0 and a null elementKey are both left out, and the capacity is only an
        /// initial size. Example: type bits 1, instance 100, element 3 and key "k" give "1:1a.3+k".
        /// </summary>
        public static string EncodeExpando( LocalObjectId id, int elementId, string elementKey )
        {
            StringBuilder stringBuilder = new StringBuilder( 
                elementKey != null ? 8 + elementKey.Length : 8 );

            EncodeValue( stringBuilder, id.TypeId.Bits );
            stringBuilder.Append( ':' );
            EncodeValue( stringBuilder, id.InstanceId );
            if ( elementId != 0 )
            {
                stringBuilder.Append( '.' );
                EncodeValue( stringBuilder, elementId );
            }
            if ( elementKey != null )
            {
                stringBuilder.Append( '+' );
                stringBuilder.Append( elementKey );
            }

            return  stringBuilder.ToString();
        }

        #endregion

        #region Decoding

        /// <summary>
        /// Decodes an expando value code in the following format:
        ///   TypeId:InstanceId
        ///   TypeId:InstanceId+Key
        ///   TypeId:InstanceId.AttributeSetOrRelationId
        ///   TypeId:InstanceId.AttributeSetOrRelationId+Key
        /// </summary>
        /// <param name="expando">The encoded expando.</param>
        /// <returns>The decoded expando or an invalid descriptor.</returns>
        public static ElementDescriptor DecodeExpando( string expando )
        {
            ElementDescriptor description;

            // Read local type ID.
            int elementPos = 0;
            int typeId = DecodeValue( expando, ref elementPos );
            if ( ! Skip( expando, ref elementPos, ':' ) )
                return  new ElementDescriptor();

            // Read instance ID.
            int instanceId = DecodeValue( expando, ref elementPos );
            // typeId is not checked by itself; comparing the TryCreate result with InvalidId is
            // the only check that covers both numbers.
            description.ObjectId = LocalObjectId.TryCreate( typeId, instanceId );
            if ( description.ObjectId == LocalObjectId.InvalidId )
                return  new ElementDescriptor();

            // Read element ID.
            description.ElementId = 0;
            if ( Skip( expando, ref elementPos, '.' ) )
            {
                description.ElementId = DecodeValue( expando, ref elementPos );
                if ( description.ElementId < 0 )
                   return new ElementDescriptor();
            }

            // Read key.
            description.ElementKey = null;
            if ( Skip( expando, ref elementPos, '+' ) )
            {
                // The key takes every remaining character, including any further '.' or '+'.
                description.ElementKey = expando.Substring( elementPos );
                elementPos = expando.Length;
            }

            // All characters must be consumed.
            if ( elementPos  !=  expando.Length )
                return  new ElementDescriptor();

            return  description;
        }

        /// <summary>
        /// Returns 0 for an empty key, a key that does not start with a digit, or a key with
        /// trailing characters. "1a" gives 100, while "1a-" gives 0.
        /// </summary>
        public static int DecodeElementKey( string elementKey )
        {
            int pos = 0;
            int instanceId = DecodeValue( elementKey, ref pos );
            return  instanceId >= 0 && pos == elementKey.Length ? instanceId : 0;
        }

        /// <summary>
        /// Writes five 6-bit digits, from bits 24-29 down to bits 0-5. Leading zero digits are
        /// skipped, but the last digit is always written, so 0 becomes "0" and 100 (1*64+36)
        /// becomes "1a". The unsigned cast makes negative values fail the range check too.
        /// </summary>
        static void EncodeValue( StringBuilder stringBuilder, int value )
        {
         // Convert ID bits into a string containing chars in range '0'..'9','A'..'Z','a'..'z','^','~'.

            if ( (uint) value > 0x3FFFFFFF )
                throw new ArgumentOutOfRangeException( "value" );

            bool suppressZerosFromNow = false;
            for ( int shiftBits = ( 6 * 4 ); shiftBits >= 0; shiftBits -= 6 )
            {
                int valueBits = ( value >> shiftBits ) & 0x3F;
                if ( valueBits != 0 )
                    suppressZerosFromNow = true;
                if ( suppressZerosFromNow || shiftBits == 0 )
                    stringBuilder.Append( s_Encoding[valueBits] );
            }
        }

        /// <summary>
        /// Adds up 6-bit digits, most significant first, and stops at the end of the string or at
        /// the first character the table maps to no digit, leaving pos on that character. Returns
        /// -1 for an empty number, or as soon as the value exceeds 0x00FFFFFF, because one more
        /// shift by 6 would pass the 30-bit limit that EncodeValue enforces.
        /// </summary>
        static int DecodeValue( string expando, ref int pos )
        {
            int value = 0;
            int oldPos = pos;

        // Decode encoded chars and shift them into the result until we encounter a delimiter
        // char which we don't translate or exceeded the buffer.
            while ( pos < expando.Length )
            {
                char c = expando[pos];
                // Characters below '0' or above 127 end the number; these bounds also keep c - '0'
                // inside the 80-entry table.
                if ( c < '0' || c > 127 )
                    break;
                byte b = s_Decoding[c - '0'];
                if ( b > 0x3F )
                    break;
             // Check that the result is not too big for our ID field size.
                if ( value > 0x00FFFFFF )
                    return  -1;
                value = ( value << 6 ) + b;
                ++pos;
            }

         // The number part may not have been empty.
            if ( pos == oldPos )
                return  -1;
            return value;
        }

        /// <summary>
        /// Consumes c only when it is the next character, so optional parts can be tested in order
        /// without moving pos on a miss.
        /// </summary>
        static bool Skip( string expando, ref int pos, char c )
        {
            if ( pos < expando.Length  &&  expando[pos] == c ) {
                ++pos;
                return  true;
            }
            else
            {
                return  false;
            }
        }

        #endregion

        /// <summary>
        /// Indexed by character code minus 0x30; entries above 0x3F mark characters that end a
        /// number.
        /// </summary>
        static readonly byte[] s_Decoding = {
            0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, // 0x30 (0)
            0xFF, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, // 0x40 (16)
            0x19, 0x1A, 0x1B, 0x1C, 0x1D, 0x1E, 0x1F, 0x20, 0x21, 0x22, 0x23, 0xFF, 0xFF, 0xFF, 0x3E, 0xFF, // 0x50 (32)
            0xFF, 0x24, 0x25, 0x26, 0x27, 0x28, 0x29, 0x2A, 0x2B, 0x2C, 0x2D, 0x2E, 0x2F, 0x30, 0x31, 0x32, // 0x60 (48)
            0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3A, 0x3B, 0x3C, 0x3D, 0xFF, 0xFF, 0xFF, 0x3F, 0xFF, // 0x70 (64)
        };

        /// <summary>
        /// A default instance of this struct is what DecodeExpando returns for a failed decode.
        /// </summary>
        public struct ElementDescriptor
        {
            public LocalObjectId ObjectId;
            public int ElementId; // Either AttributeSetId or RelationId.
            public string ElementKey;
        }
    }
}
