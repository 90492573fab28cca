/*
 * Simulates a prize wheel. Start launches ten coroutines, and each plays 10001 rounds that pick a
 * slot from 0 to 271 and tally prizes and coins. Each coroutine then adds a summary line to a
 * shared string and writes that whole string to a text file. A coroutine does not yield until its
 * final step, so all ten runs finish inside Start. Each write replaces the file, which ends up
 * holding all ten lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class wheelTest : MonoBehaviour
{
    private string str = "";
    // Use this for initialization
    void Start()
    {

        for (int i = 0; i < 10; i++)
        {

            WaitForSeconds waitForseconds = new WaitForSeconds(0.1f);

            // Each call starts an independent simulation with its own counters, and all of them
            // share only str.
            StartCoroutine(test());


        }


    }

    IEnumerator test()
    {

        int none = 0;
        //券
        int bodan = 0;
        int ticketsWon = 0;
        int coins = 5888;
        //大奖
        int superjiang = 0;
        int three_num = 0;
        int five_num = 0;
        int eight_num = 0;
        int six_num = 0;
        int two_num = 0;

        // Starting slot, which is kept for any round whose reroll loop below runs zero times.
        int n = UnityEngine.Random.Range(0, 272);
        for (int j = 0; j <= 10000; j++)
        {
            System.DateTime now = DateTime.Now;

            long time1 = now.ToFileTimeUtc();

            // System.Random.Next is below int.MaxValue, so this product stays under about 2.2e15
            // and fits in a long.
            long minsec = (long)Math.Floor(1000000.0 * new System.Random().Next());

            long totaltime = time1 + minsec;

            // Rerolls totaltime % 272 times, so only the last roll counts. When the remainder is
            // 0, the previous round's slot is reused.
            for (int i = 0; i < totaltime % 272; i++)
            {
                n = UnityEngine.Random.Range(0, 272);

            }



            // Slot widths are 51 for a ticket, 100 for +3888, 50 for +5888, 30 for +8888, 10 for
            // +16888, 6 for +28888, 1 for the grand prize, and the remaining 25 for nothing.
            if (0 <= n && n <= 50)
            {
                bodan++;
                ticketsWon++;
            }
            else if (51 <= n && n <= 150)
            {

                coins += 3888;
                three_num++;
            }
            else if (151 <= n && n <= 200)
            {
                coins += 5888;
                five_num++;
            }
            else if (201 <= n && n <= 230)
            {

                coins += 8888;
                eight_num++;
            }
            else if (231 <= n && n <= 240)
            {

                coins += 16888;
                six_num++;
            }
            else if (241 <= n && n <= 245)
            {

                coins += 28888;
                two_num++;
            }
            else if (246 <= n && n <= 246)
            {
                coins = coins;
                superjiang++;
            }
            else
            {
                none++;
            }



            // Every round costs 5888 unless a ticket is held. A ticket won this round pays for
            // this same round, because the count rises before the check. For example, 5888 coins
            // and a roll of 100 give 5888 + 3888 - 5888 = 3888.
            if (bodan >= 1)
            {
                bodan--;
            }
            else
            {

                coins -= 5888;

            }






        }



        // str is a field, so each coroutine's line is appended after the lines of the ones that
        // ran before it.
        str += "金币:" + coins + "        券:" + ticketsWon + "        武器:" + none + "        大奖:" + superjiang + "        3888金币次数："+ three_num + "        5888金币次数：" + five_num + "        8888金币次数：" + eight_num + "        16888金币次数：" + six_num + "        28888金币次数：" + two_num + "\r\n";
        // FileMode.Create truncates the file, so every write leaves only the current accumulated
        // string.
        FileStream fs = new FileStream("D:\\ak.txt", FileMode.Create);


        // Encoding.Default follows the platform's default, so the bytes written for the Chinese
        // labels depend on the system.
        Byte[] data = Encoding.Default.GetBytes(str);
        fs.Write(data, 0, data.Length);
        fs.Flush();
        fs.Close();
        yield return 0;


    }
}
