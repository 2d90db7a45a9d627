/*
 * Writes files of a requested length filled with cryptographically random bytes, or creates files
 * of a given size without writing content. The first overload writes small files in one call.
 * Larger files are written in chunks whose sizes are taken from a pre-generated table of random
 * 16-bit values, and progress and an estimated remaining time are reported after each chunk. The
 * second overload keeps every byte within a given range by rejection sampling. Both check for
 * cancellation after each chunk.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace SyveNor
{
  /// <summary>
  /// Class with static methods to create random file.
  /// </summary>
  static public class RandomFileGenerator
  {
    /// <summary>
    /// Buffer cannot be larger than Int32.MaxValue
    /// </summary>
    public const uint BUFF_SIZE = 2 << 23;
    /// <summary>
    /// This is 2^20 bytes, the size of the table of random values that drives the chunk lengths.
    /// </summary>
    private const int PARTIAL_BUFFER_SIZE_OFFSET = 2 << 19;

    static public async Task<TimeSpan> CreateRandomFile(string FileName, long length, IProgress<Tuple<int,TimeSpan>> progress, CancellationToken token)
    {
      Stopwatch sw = new Stopwatch();
      sw.Start();

      using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
      {
        // Files smaller than BUFF_SIZE (2^24 bytes) are generated and written in one synchronous
        // step, with no progress reports and no cancellation check. A length of 0 creates an empty
        // file.
        if (length < BUFF_SIZE)
        {
          byte[] lastBuffer = new byte[length];
          rng.GetBytes(lastBuffer);
          System.IO.File.WriteAllBytes(FileName, lastBuffer);
        }
        else
        {
          byte[] PartialBuffer = new byte[PARTIAL_BUFFER_SIZE_OFFSET];
          rng.GetBytes(PartialBuffer);

          int PartialBufferCurrentIndex = 0;
          // log2(2^24) - 16 - 1 = 7, so the shift is always to the left by 7.
          int PartialBufferShiftIndex = (int)Math.Log(BUFF_SIZE,2) - 16 - 1;
          long remaining = length;

          uint PartialLength = 0;

          using (FileStream FileStream = new FileStream(FileName, FileMode.Create, FileAccess.Write))
          {
            while (remaining > 0)
            {
              PartialLength = BitConverter.ToUInt16(PartialBuffer, PartialBufferCurrentIndex);
              // A 16-bit value of 0..65535 shifted left by 7 gives 0..8388480.
              PartialLength = PartialBufferShiftIndex > 0 ? PartialLength << PartialBufferShiftIndex : PartialLength >> -PartialBufferShiftIndex;
              const int amountOfKnownBitsMissing = 23;
              uint maxPartialLength = 2 << amountOfKnownBitsMissing;
              // maxPartialLength is 2^24, so adding half of it gives chunk lengths from 8388608 to
              // 16777088 bytes, between half of BUFF_SIZE and just under all of it.
              PartialLength = maxPartialLength / 2 + PartialLength; // chunk is at least half of the buffer size

              int totalBufferSize = (int)Math.Min(remaining, PartialLength);

              byte[] lastBuffer = new byte[totalBufferSize];
              rng.GetBytes(lastBuffer);
              await FileStream.WriteAsync(lastBuffer, 0, totalBufferSize);

              remaining -= totalBufferSize;
              // The table index advances 2 bytes per chunk and wraps at 2^20. Because the table
              // size is even, a read never passes its end, and the chunk lengths repeat after
              // 524288 chunks.
              PartialBufferCurrentIndex = (PartialBufferCurrentIndex + 2) % PARTIAL_BUFFER_SIZE_OFFSET;

              var position = sw.Elapsed;
              // The remaining time is scaled linearly from the time elapsed so far: 2000 ms for 40
              // MB written with 60 MB left gives 2000 × 60 / 40 = 3000 ms.
              long timespan = ((long)position.TotalMilliseconds * remaining) / (length - remaining);
              TimeSpan span = new TimeSpan(timespan * TimeSpan.TicksPerMillisecond);
              // The percentage is truncated, so it only reaches 100 once nothing remains.
              int progressPercentage = (int)(((double)(length - remaining)) / (double)length * 100);
              if (progress != null)
              {
                progress.Report(new Tuple<int, TimeSpan>(progressPercentage, span));
              }
              token.ThrowIfCancellationRequested();
            }
          }
        }
      }
      sw.Stop();
      return sw.Elapsed;
    }
    
    /// <summary>
    /// Like the overload above, but every byte lies between min and max (both included, within
    /// 0..255). Random bytes at or above the largest multiple of the range are drawn again, so
    /// each value in the range is equally likely. The whole byte range takes the overload above.
    /// </summary>
    static public async Task<TimeSpan> CreateRandomFile(string FileName, long length, IProgress<Tuple<int, TimeSpan>> progress, int min, int max, CancellationToken token)
    {
      if (min < 0 || max > 255 || min > max)
        throw new ArgumentOutOfRangeException(nameof(min), string.Format("Byte range {0}..{1} is not within 0..255.", min, max));
      if (min == 0 && max == 255)
        return await CreateRandomFile(FileName, length, progress, token);

      Stopwatch sw = new Stopwatch();
      sw.Start();
      int range = max - min + 1;
      // limit is the largest multiple of range not above 256. For min 10, max 19: range 10, limit
      // 256 - 6 = 250. Bytes 0..249 map to 10 + b % 10, and bytes 250..255 are discarded.
      int limit = 256 - 256 % range;
      // The output buffer and the pool of random bytes are both capped at BUFF_SIZE. A length of 0
      // gives empty buffers, so the loop never runs and an empty file is created.
      byte[] buffer = new byte[Math.Min(length, BUFF_SIZE)];
      byte[] pool = new byte[buffer.Length];

      using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
      using (FileStream FileStream = new FileStream(FileName, FileMode.Create, FileAccess.Write))
      {
        long remaining = length;
        while (remaining > 0)
        {
          int count = (int)Math.Min(remaining, buffer.Length);
          int filled = 0;
          // The pool is refilled until the chunk is full, and any accepted bytes left over in the
          // pool are discarded by the next refill.
          while (filled < count)
          {
            rng.GetBytes(pool);
            for (int i = 0; i < pool.Length && filled < count; i++)
            {
              if (pool[i] < limit)
                buffer[filled++] = (byte)(min + pool[i] % range);
            }
          }
          await FileStream.WriteAsync(buffer, 0, count);
          remaining -= count;

          long timespan = ((long)sw.Elapsed.TotalMilliseconds * remaining) / (length - remaining);
          if (progress != null)
          {
            progress.Report(new Tuple<int, TimeSpan>((int)(((double)(length - remaining)) / (double)length * 100), new TimeSpan(timespan * TimeSpan.TicksPerMillisecond)));
          }
          token.ThrowIfCancellationRequested();
        }
      }
      sw.Stop();
      return sw.Elapsed;
    }

    static public void CreateFile(string fileName, long length)
    {
      using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
      {
        // SetLength sets the file size without writing any bytes. FileShare.None blocks other
        // opens while the handle is held.
        fileStream.SetLength(length);
      }
    }
  }
}
