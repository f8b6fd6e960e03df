/*
 * Reports the machine's CPU load as a whole percentage. When /proc/stat is absent it asks WMI for
 * each processor's LoadPercentage. Otherwise it samples the aggregate cpu line of /proc/stat
 * twice, 500 ms apart, through ReadProcStat, and turns the change in idle and total ticks into a
 * busy share. The Linux path blocks the calling thread for half a second.
 */
using System;
using System.IO;
using System.Management;
using System.Threading;

namespace Common
{
    /// <summary>
    /// 本机CPU使用率
    /// </summary>
    public class CpuUsage
    {
        /// <summary>
        /// 得到当前CPU使用率(百分比)
        /// </summary>
        public static int GetCpuUsage()
        {
            if (!File.Exists("/proc/stat"))
            {
                // Windows：由 WMI 读取
                int load = 0;
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select LoadPercentage from Win32_Processor"))
                {
                    // With several processor objects, each one overwrites load, so the result is
                    // the last object's value; with none it stays 0.
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        load = Convert.ToInt32(obj["LoadPercentage"]);
                    }
                }
                return load;
            }
            // Linux：间隔 0.5 秒两次读取 /proc/stat，比较空闲时间与总时间的增量
            long idle1, total1, idle2, total2;
            ReadProcStat(out idle1, out total1);
            Thread.Sleep(500);
            ReadProcStat(out idle2, out total2);
            long total = total2 - total1;
            // Avoids dividing by zero when no ticks passed between the two samples.
            if (total <= 0)
                return 0;
            // Example: total grows by 200 ticks and idle by 50, so busy is 150 and the result is
            // round(100*150/200) = 75.
            return (int)Math.Round(100.0 * (total - (idle2 - idle1)) / total);
        }

        /// <summary>
        /// 读取 /proc/stat 首行(cpu 汇总)的空闲时间(idle+iowait)与总时间
        /// </summary>
        private static void ReadProcStat(out long idle, out long total)
        {
            string line;
            using (StreamReader sr = new StreamReader("/proc/stat"))
            {
                line = sr.ReadLine();
            }
            // RemoveEmptyEntries keeps runs of spaces from making empty fields, so parts[0] is the
            // cpu label and the counters start at index 1.
            string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            idle = 0;
            total = 0;
            // Sums at most the first eight counters; fields 4 and 5 are idle and iowait, which
            // together count as idle time.
            for (int i = 1; i < parts.Length && i <= 8; i++)
            {
                long v = long.Parse(parts[i]);
                total += v;
                if (i == 4 || i == 5)
                    idle += v;
            }
        }
    }
}
