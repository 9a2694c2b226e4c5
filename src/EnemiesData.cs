/*
 * Supplies enemy layout rows one at a time and builds a new batch of rows whenever the queue runs
 * dry. Consume pops the front row; on an empty queue, InitPattern picks either a normal pattern (4
 * rows) or a hard pattern (6 to 10 rows), based on the score passed in and random rolls. The
 * constructor queues an opening batch that is longer when either flag is set. horizontalRun,
 * verticalRun, wasAddFirstDynamic and the two score thresholds are fields that persist for the
 * whole object, so each pattern depends on the ones before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemiesData
{
    /// <summary>
    /// Width of the score band used for forced hard patterns, and the score step that raises the
    /// chance of offset rows.
    /// </summary>
    const int ScoreRangeHard2 = 20;
    List<Row> rows;
    int horizontalRun, verticalRun;
    int scoreAddHard2;
    bool wasAddFirstDynamic;
    int scoreToAddFirstDynamic;

    public EnemiesData(bool withExpPlay, bool withTutor)
    {
        rows = new List<Row>();
        InitBeginPattern(withExpPlay, withTutor);
        // The first forced hard pattern lands at a random score from 20 to 39, since Random.Range
        // with ints excludes the maximum.
        scoreAddHard2 = ScoreRangeHard2 + UnityEngine.Random.Range(0, ScoreRangeHard2);
        wasAddFirstDynamic = false;
        if (withExpPlay || withTutor)
        {
            scoreToAddFirstDynamic = 25;
        }
        else
        {
            // A score from 8 to 18 (Range(0, 11) yields 0..10) before the first offset row may
            // appear; with either flag it is a fixed 25.
            scoreToAddFirstDynamic = 8 + UnityEngine.Random.Range(0, 11);
        }
    }

    void InitBeginPattern(bool withExpPlay, bool withTutor)
    {
        // This is only called from the constructor, so the list starts empty and Clear does
        // nothing here.
        rows.Clear();

        int initialPatternCount = withExpPlay ? 6 : 6;
        for (int i = 0; i < initialPatternCount; ++i)
        {
            rows.Add(new Row(true, true, true));
        }
        if (withExpPlay || withTutor)
        {
            // With either flag, the opening batch is 16 rows: 6 full rows, one row with only b3
            // set, then 9 full rows.
            rows.Add(new Row(false, false, true));
            for (int i = 0; i < 9; ++i)
            {
                rows.Add(new Row(true, true, true));
            }
        }
    }

    void InitNormalPattern(int scoreValue)
    {
        rows.Clear();

        int length = 4;
        for (int i = 0; i < length; ++i)
        {
            rows.Add(new Row(true, true, true));
        }

        int vPosIdx1 = UnityEngine.Random.Range(0, length - 1);
        // hPosIdx1 falls in 0..1 and hPosIdx2 in 2..3, so two different rows lose b1 and b2.
        int hPosIdx1 = UnityEngine.Random.Range(0, length / 2);
        int hPosIdx2 = UnityEngine.Random.Range(length / 2, length);
        // A coin flip clears b2 and b3 on one random row, so at most b1 remains set there.
        if (UnityEngine.Random.value < 0.5f)
        {
            int onlyEnemyPosIdx = UnityEngine.Random.Range(0, length);
            rows[onlyEnemyPosIdx].b2 = false;
            rows[onlyEnemyPosIdx].b3 = false;
        }

        rows[vPosIdx1].b3 = false;
        rows[vPosIdx1 + 1].b3 = false;

        rows[hPosIdx1].b1 = false;
        rows[hPosIdx1].b2 = false;
        rows[hPosIdx2].b1 = false;
        rows[hPosIdx2].b2 = false;


        for (int i = 0; i < rows.Count; i++)
        {
            // Each even row is always checked, and each odd row with a 40% chance. A row is edited
            // when (b1 == b2) != b3. For example, all false gives true != false, so one flag gets
            // set; b1 and b3 true with b2 false gives false != true, which also matches.
            bool hardEdit = i % 2 == 0 || UnityEngine.Random.value < 0.4f;
            if (hardEdit && (rows[i].b1 == rows[i].b2) != rows[i].b3)
            {
                // The second roll is nested under the first, so the chances are 25% for b1, 37.5%
                // for b2 and 37.5% for b3.
                if (UnityEngine.Random.value < 0.25f)
                {
                    rows[i].b1 = true;
                }
                else if (UnityEngine.Random.value < 0.5f)
                {
                    rows[i].b2 = true;
                }
                else
                {
                    rows[i].b3 = true;
                }
            }
        }

        // horizontalRun and verticalRun are fields, so the run counts carry over across patterns. A
        // run longer than 3 or 4 even rows of the same kind is broken by flipping the row.
        for (int i = 0; i < rows.Count; i++)
        {
            if (i % 2 == 0)
            {
                // Row is a class, so changing row here changes the element stored in the list.
                Row row = rows[i];
                if (row.b1 || row.b2)
                {
                    ++horizontalRun;
                    // Range(3, 5) is drawn again on each check, so the limit is 3 or 4 rows at
                    // random each time.
                    if (horizontalRun > UnityEngine.Random.Range(3, 5))
                    {
                        horizontalRun = 0;
                        row.b1 = false;
                        row.b2 = false;
                        if (!row.b3)
                        {
                            row.b3 = true;
                        }
                    }
                }
                else
                {
                    horizontalRun = 0;
                }

                if (row.b3)
                {
                    ++verticalRun;
                    if (verticalRun > UnityEngine.Random.Range(3, 5))
                    {
                        verticalRun = 0;
                        row.b3 = false;
                        if (!row.b1 && !row.b2)
                        {
                            if (UnityEngine.Random.value < 0.33f)
                            {
                                row.b1 = true;
                            }
                            else if (UnityEngine.Random.value < 0.66f)
                            {
                                row.b2 = true;
                            }
                            else
                            {
                                row.b1 = true;
                                row.b2 = true;
                            }
                        }
                    }
                }
                else
                {
                    verticalRun = 0;
                }
            }
        }

        for (int i = 0; i < rows.Count; i++)
        {
            bool onlyOneEnemyWithOffsets = false;
            // The first even row after the score passes scoreToAddFirstDynamic is always
            // converted. After that, each even row is converted by chance.
            if (i % 2 == 0 && scoreValue > scoreToAddFirstDynamic && !wasAddFirstDynamic)
            {
                onlyOneEnemyWithOffsets = true;
                wasAddFirstDynamic = true;
            }
            else if (i % 2 == 0 && wasAddFirstDynamic && UnityEngine.Random.value < 0.1f + UnityEngine.Mathf.Floor(scoreValue / ScoreRangeHard2) * 0.05f)
            {
                onlyOneEnemyWithOffsets = true;
            }
            if(onlyOneEnemyWithOffsets)
            {
                float value = UnityEngine.Random.value;
                Row row = rows[i];
                if (value < 0.33f)
                {
                    // Each of the three shapes sets a single nonzero entry in offsets: +1 at index
                    // 1, or -1 at index 2.
                    row.SetValues(false, true, false);
                    row.SetOffsets(0, 1, 0);
                }
                else if (value < 0.66f)
                {
                    row.SetValues(false, false, true);
                    row.SetOffsets(0, 0, -1);
                }
                else
                {
                    row.SetValues(true, false, true);
                    row.SetOffsets(0, 0, -1);
                }
            }
        }
    }

    void InitHardPattern()
    {
        rows.Clear();

        // Range(3, 6) gives 3..5, so the pattern has 6, 8 or 10 rows.
        int hardBlockLength = UnityEngine.Random.Range(3, 6);
        int length = hardBlockLength * 2;
        bool horizontal = UnityEngine.Random.value < 0.5f;
        for (int i = 0; i < length; ++i)
        {
            rows.Add(new Row(false, false, false));
            if (i % 2 == 0)
            {
                rows[i].b1 = horizontal;
                rows[i].b2 = horizontal ? UnityEngine.Random.value < 0.5f : horizontal;
                rows[i].b3 = !horizontal;
                horizontal = !horizontal;
            }
            else
            {
                // Odd rows get three independent 50% flags in 75% of cases; otherwise they stay
                // empty.
                if (UnityEngine.Random.value < 0.75f)
                {
                    rows[i].b1 = UnityEngine.Random.value < 0.5f;
                    rows[i].b2 = UnityEngine.Random.value < 0.5f;
                    rows[i].b3 = UnityEngine.Random.value < 0.5f;
                }
            }
        }
    }

    void InitPattern(int scoreValue)
    {
        // Forcing a hard pattern pushes the threshold into the next 20-point band. For example, a
        // threshold of 27 gives k = 27 / 20 + 1 = 2, so the next threshold falls in 40..59. If the
        // score has already skipped past that band, the next call forces another hard pattern.
        if (scoreValue >= scoreAddHard2)
        {
            int k = scoreAddHard2 / ScoreRangeHard2 + 1;
            scoreAddHard2 = k * ScoreRangeHard2 + UnityEngine.Random.Range(0, ScoreRangeHard2);
            InitHardPattern();
        }
        else if (UnityEngine.Random.value < 0.75f || scoreValue < 10)
        {
            InitNormalPattern(scoreValue);
        }
        else
        {
            InitHardPattern();
        }
    }

    public Row Consume(int scoreValue)
    {
        if (rows.Count == 0)
        {
            // Every pattern adds at least 4 rows, so rows[0] is always valid after this refill.
            InitPattern(scoreValue);
        }
        Row row = rows[0];
        rows.RemoveAt(0);
        return row;
    }

    /// <summary>
    /// One row of the layout: three flags plus an offsets array, one per row instance, whose
    /// entries are all zero unless SetOffsets changes them.
    /// </summary>
    public class Row
    {
        public bool b1, b2, b3;
        public int[] offsets = new int[3];

        public Row(bool b1, bool b2, bool b3)
        {
            this.b1 = b1;
            this.b2 = b2;
            this.b3 = b3;
        }
        public void Set(int idx, bool value)
        {
            // Indices are 1-based; any value other than 1, 2 or 3 changes nothing.
            if (idx == 1)
            {
                b1 = value;
            }
            else if (idx == 2)
            {
                b2 = value;
            }
            else if (idx == 3)
            {
                b3 = value;
            }
        }
        public void SetOffsets(int c1, int c2, int c3)
        {
            offsets[0] = c1;
            offsets[1] = c2;
            offsets[2] = c3;
        }
        public void SetValues(bool b1, bool b2, bool b3)
        {
            this.b1 = b1;
            this.b2 = b2;
            this.b3 = b3;
        }
    }
}
