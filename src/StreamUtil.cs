/*
 * Wraps another stream: the Stream members forward to it, and helpers read and write integers,
 * booleans, points, strings and whole streams. Integers keep the machine's native byte layout.
 * Strings carry an int32 byte-count prefix and embedded streams an int64 one. Reads go through
 * lese_voll, which keeps reading until the requested bytes have arrived or throws at the end of
 * the stream. Length prefixes pass through prüfe_länge before any buffer is allocated.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace RTRSP2
{
    public class StreamUtil : Stream
    {
        private Stream stream;
        public StreamUtil(Stream stream)
        {
            this.stream = stream;
        }
        public StreamUtil()
        {

        }
        public byte lese_byte()
        {
            byte[] b = new byte[1];
            this.stream.Read(b, 0, 1);
            return b[0];
        }
        public Int16 lese_int16()
        {
            // Buffer.BlockCopy copies raw bytes, so the byte order follows the machine's memory
            // layout; on a little-endian machine the bytes 01 00 give 1.
            byte[] b = new byte[2];
            lese_voll(b, 2);
            Int16[] i = new Int16[1];
            Buffer.BlockCopy(b, 0, i, 0, 2);
            return i[0];
        }
        public void schreibe_int16(Int16 i)
        {
            Int16[] int16 = new Int16[1];
            byte[] byteArray = new byte[2];
            int16[0] = i;
            Buffer.BlockCopy(int16, 0, byteArray, 0, 2);
            this.stream.Write(byteArray, 0, 2);
        }
        public int lese_int32()
        {
            byte[] b = new byte[4];
            lese_voll(b, 4);
            int[] i = new int[1];
            Buffer.BlockCopy(b, 0, i, 0, 4);
            return i[0];
        }
        /// <summary>
        /// On a little-endian machine, schreibe_int32(300) writes 2C 01 00 00, the order lese_int32
        /// expects back.
        /// </summary>
        public void schreibe_int32(int i)
        {
            int[] int32 = new int[1];
            byte[] b = new byte[4];
            int32[0] = i;
            Buffer.BlockCopy(int32, 0, b, 0, 4);
            this.stream.Write(b, 0, 4);
        }
        public Int64 lese_int64()
        {
            byte[] b = new byte[8];
            lese_voll(b, 8);
            Int64[] i = new Int64[1];
            Buffer.BlockCopy(b, 0, i, 0, 8);
            return i[0];
        }
        public void schreibe_int64(Int64 i)
        {
            Int64[] int64 = new Int64[1];
            byte[] b = new byte[8];
            int64[0] = i;
            Buffer.BlockCopy(int64, 0, b, 0, 8);
            this.stream.Write(b, 0, 8);
        }
        /// <summary>
        /// Writes an int64 length prefix, rewinds s and copies it through this wrapper in 1024-byte
        /// chunks. s must be seekable, and the loop ends once Read has moved Position up to Length.
        /// </summary>
        public void schreibe_stream(Stream s)
        {
            schreibe_int64(s.Length);
            int read;
            byte[] b = new byte[1024];
            s.Position = 0;
            while (s.Position < s.Length)
            {
                read = s.Read(b, 0, 1024);
                this.Write(b, 0, read);
            }
        }
        /// <summary>
        /// Schreibt eine geschriebene Datei von Anfang an in einen Stream. Die geschriebene
        /// Datei besteht aus Anzahl der zu lesenden Bytes und dann die Bytes selbst.
        /// Dabei wird der gewünschte Stream vorher erst einmal komplett gelöscht.
        /// \param s Hier steht der gewünschte Stream drin, in den geschrieben werden soll.
        /// </summary>
        public void lese_stream(Stream s)
        {
            // Truncating first leaves s holding only the decoded bytes, with no leftovers from
            // earlier content.
            s.SetLength(0);
            Int64 length = lese_int64();
            prüfe_länge(length);
            int i;
            byte[] b = new byte[1024];
            // Copies whole 1024-byte blocks, then the remainder: a length of 2500 gives two blocks
            // (2048 bytes) and a rest of 452.
            for (i = 0; i < length / 1024; i++)
            {
                lese_voll(b, 1024);
                s.Write(b, 0, 1024);
            }
            int rest = (int)(length % 1024);
            if (rest > 0)
            {
                lese_voll(b, rest);
                s.Write(b, 0, rest);
            }
        }

        #region Methods & properties from Stream
        public override bool CanRead
        {
            get { return stream.CanRead; }
        }
        public override bool CanSeek
        {
            get { return stream.CanSeek; }
        }

        public override bool CanWrite
        {
            get { return stream.CanWrite; }
        }

        public override void Flush()
        {
            stream.Flush();
        }

        public override long Length
        {
            get { return stream.Length; }
        }

        public override long Position
        {
            get
            {
                return stream.Position;
            }
            set
            {
                stream.Position = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return stream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return stream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            stream.SetLength(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }


        #endregion

        public void schreibe_bool(bool wert)
        {
            if (wert)
            {
                this.WriteByte(1);
            }
            else
            {
                this.WriteByte(0);
            }
        }

        /// <summary>
        /// Only the byte 1 reads as true; 0, any other value and the -1 that ReadByte returns at
        /// the end of the stream all read as false.
        /// </summary>
        public bool lese_bool()
        {
            return (this.ReadByte() == 1);
        }

        /// <summary>
        /// Writes an int32 byte count followed by one ASCII byte per character; characters outside
        /// ASCII are encoded as '?'.
        /// </summary>
        public void schreibe_string(string text)
        {
            Byte[] bytes = Encoding.ASCII.GetBytes(text);
            schreibe_int32(bytes.Length);
            Write(bytes, 0, bytes.Length);
        }

        public string lese_string()
        {
            int größe = lese_int32();
            prüfe_länge(größe);
            Byte[] b = new byte[größe];
            lese_voll(b, größe);
            return Encoding.ASCII.GetString(b);
        }
        /// <summary>
        /// Reads a string and then restores the position, so the next read sees the same string
        /// again; this needs a stream whose Position can be set.
        /// </summary>
        public string lese_string_gleiche_position()
        {
            long gleiche_position = Position;
            string text = lese_string();
            Position = gleiche_position;
            return text;
        }

        /// <summary>
        /// UTF-16 little-endian uses two bytes per character for most text, so "Hi" is written as
        /// the prefix 4 followed by four bytes.
        /// </summary>
        public void schreibe_string_unicode(string text)
        {
            Byte[] bytes = Encoding.Unicode.GetBytes(text);
            schreibe_int32(bytes.Length);
            Write(bytes, 0, bytes.Length);
        }

        public string lese_string_unicode()
        {
            int größe = lese_int32();
            prüfe_länge(größe);
            Byte[] b = new byte[größe];
            lese_voll(b, größe);
            return Encoding.Unicode.GetString(b);
        }
        public string lese_string_unicode_gleiche_position()
        {
            long gleiche_position = Position;
            string text = lese_string_unicode();
            Position = gleiche_position;
            return text;
        }

        public void schreibe_point(Point punkt)
        {
            schreibe_int32(punkt.X);
            schreibe_int32(punkt.Y);
        }

        public Point lese_point()
        {
            // C# evaluates arguments left to right, so the first int32 read becomes X, matching
            // the order used by schreibe_point.
            return new Point(lese_int32(), lese_int32());
        }
        public void schreibe_strings_unicode(List<string> strings)
        {
            schreibe_int32(strings.Count);

            foreach (string zeile in strings)
            {
                schreibe_string_unicode(zeile);
            }
        }

        /// <summary>
        /// Fills the caller's list in place after clearing it: an int32 count is read first, then
        /// that many strings.
        /// </summary>
        public void lese_strings_unicode(List<string> strings)
        {
            strings.Clear();
            for (int anzahl = lese_int32(), j = 0; j < anzahl; j++)
            {
                strings.Add(lese_string_unicode());
            }
        }

        /// <summary>
        /// Closing the wrapper also closes the wrapped stream.
        /// </summary>
        public override void Close()
        {
            base.Close();
            this.stream.Close();
        }

        /// <summary>
        /// liest anzahl Bytes nach b, auch wenn der Stream sie in kleinen Stücken liefert; endet er vorher, gibt es eine EndOfStreamException
        /// </summary>
        private void lese_voll(byte[] b, int anzahl)
        {
            for (int gelesen = 0, n; gelesen < anzahl; gelesen += n)
            {
                // Read may return fewer bytes than asked for: with anzahl 8, a read of 5 followed
                // by a read of 3 ends the loop.
                n = this.stream.Read(b, gelesen, anzahl - gelesen);
                if (n == 0)
                    throw new EndOfStreamException();
            }
        }

        private void prüfe_länge(long länge)
        {
            // Non-seekable streams are checked only for negative values. On seekable ones the
            // length must fit in what remains: with Length 100 and Position 96, a length of 8 is
            // rejected.
            if (länge < 0 || (CanSeek && länge > Length - Position))
            {
                throw new InvalidDataException("Ungültige Länge in den Daten.");
            }
        }
    }
}
