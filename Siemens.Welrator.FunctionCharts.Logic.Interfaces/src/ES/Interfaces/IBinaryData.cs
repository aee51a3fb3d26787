namespace Siemens.Welrator.ES.Interfaces
{
   using System;
   using System.IO;

   /// <summary>
   /// Provides access to binary data.
   /// </summary>
   public interface IBinaryData
   {
      /// <summary>
      /// Gets the length of the data.
      /// </summary>
      Int64 Length { get; }

      /// <summary>
      /// Gets the maximum length of the data.
      /// </summary>
      Int64 MaxLength { get; }

      /// <summary>
      /// Gets a stream to access the data.
      /// </summary>
      /// <param name="mode">The file mode.</param>
      /// <param name="access">The file access.</param>
      Stream GetStream(FileMode mode, FileAccess access);

      /// <summary>
      /// Reads the data into an array.
      /// </summary>
      Byte[] ReadToArray();

      /// <summary>
      /// Writes the data from an array.
      /// </summary>
      /// <param name="array">The data to write.</param>
      void WriteFromArray(Byte[] array);

      /// <summary>
      /// Sets the length of the data.
      /// </summary>
      /// <param name="length">The new length.</param>
      void SetLength(Int64 length);
   }
}
