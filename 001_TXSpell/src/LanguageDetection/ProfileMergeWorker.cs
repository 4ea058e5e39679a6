/*
 * Merges the per-language profile tables of one slot into that slot's table 0, on a background
 * thread when there is work. BeginUpdate takes each enabled language's table that is not yet
 * complete, marks it complete and queues it if it has profiles. If nothing is queued, it finishes
 * on the calling thread; otherwise it starts Run on a new thread. Run folds each queued table into
 * table 0 through MergeSets, Merge and AddEntry, which add missing categories, groups and language
 * entries by name, and then sets table 0's isComplete as the sign that the merge is done.
 * m_lstLanguages is shared between BeginUpdate and that thread, so BeginUpdate waits for a running
 * thread before clearing it.
 */
using System.Threading;
using System.Collections.Generic;

namespace LanguageDetection
{
    internal class ProfileMergeWorker
    {
        private LanguageRecognizer m_oLanguageRecognition;
        /// <summary>
        /// Index into Data.Slots of the slot whose tables this worker merges.
        /// </summary>
        private int iHashLCID;
        private Thread thread;

        /// <summary>
        /// Tables queued by BeginUpdate and read by Run on the worker thread.
        /// </summary>
        private List<ProfileTable> m_lstLanguages = new List<ProfileTable>();

        internal ProfileMergeWorker(int p_iHashLCID, LanguageRecognizer p_oLanguageRecognition)
        {
            this.iHashLCID = p_iHashLCID;
            this.m_oLanguageRecognition = p_oLanguageRecognition;
        }

        internal void BeginUpdate()
        {
            // Spins while the previous merge thread is in the Running state, so the list is not
            // cleared while Run still reads it.
            if (thread != null)
                do { } while (thread.ThreadState == System.Threading.ThreadState.Running);

            m_lstLanguages.Clear();

            m_oLanguageRecognition.Data.Slots[iHashLCID].Status.Tables[0].isSorted = true;
            foreach (int item in m_oLanguageRecognition.Data.EnabledLcids)
            {
                // Tables are indexed by internal language code, so each enabled code selects its
                // own table in this slot.
                ProfileTable oLCIDTestStatusSet = m_oLanguageRecognition.Data.Slots[iHashLCID].Status.Tables[item];
                if (!oLCIDTestStatusSet.isComplete)
                {
                    // The table is marked complete before any merge runs, so a later BeginUpdate
                    // skips it. A table with empty profiles is marked complete but adds nothing.
                    oLCIDTestStatusSet.isComplete = true;

                    if (oLCIDTestStatusSet.profiles.Length > 0)
                    { 
                        m_lstLanguages.Add(oLCIDTestStatusSet);
                    }
                }
            }

            // With nothing to merge, table 0 gets empty profiles if it has none and is marked
            // complete at once; no thread is started.
            if (m_lstLanguages.Count == 0)
            {
                if (m_oLanguageRecognition.Data.Slots[iHashLCID].Status.Tables[0].profiles == null)
                {
                    m_oLanguageRecognition.Data.Slots[iHashLCID].Status.Tables[0].profiles = LanguageSlot.CreateProfiles();
                }

                m_oLanguageRecognition.Data.Slots[iHashLCID].Status.Tables[0].isComplete = true;
                return;
            }

            thread = new Thread(new ThreadStart(Run));
            thread.Start();
        }

        private void Run()
        {
            if (m_lstLanguages.Count > 0)
            {
                ProfileTable oMergedLanguageHashesSet = m_oLanguageRecognition.Data.Slots[iHashLCID].Status.Tables[0];

                if (oMergedLanguageHashesSet.profiles == null)
                {
                    // MergeSets writes into the merged array by the row index of each incoming
                    // set, so these twelve empty rows must exist before it runs.
                    oMergedLanguageHashesSet.profiles = new Category[12][];
                    for (int i = 0; i < 12; i++)
                        oMergedLanguageHashesSet.profiles[i] = new Category[0];
                }

                // The order of the queued tables decides the order in which new groups and entries
                // appear in the merged table.
                foreach (ProfileTable currentLanguageHashesSet in m_lstLanguages)
                {
                    oMergedLanguageHashesSet.profiles = MergeSets(
                        currentLanguageHashesSet.profiles, oMergedLanguageHashesSet.profiles);
                }

                m_oLanguageRecognition.Data.Slots[iHashLCID].Status.Tables[0].profiles = oMergedLanguageHashesSet.profiles;
                // isComplete is set last, so it becomes true only after the merged profiles are
                // stored.
                m_oLanguageRecognition.Data.Slots[iHashLCID].Status.Tables[0].isComplete = true;
            }
        }

        /// <summary>
        /// Walks every category and group of the incoming set, row by row, and merges the category
        /// name, group name and the language of the group's first entry into the same row of the
        /// merged set. Only Entries[0] is read. The returned array is the merged set, whose rows
        /// may have been replaced by longer arrays.
        /// </summary>
        private Category[][] MergeSets(
            Category[][] p_aCurrentSet,
            Category[][] p_aMergedSet)
        {
            for (int i = 0; i < p_aCurrentSet.Length; i++)
            {
                foreach (Category category in p_aCurrentSet[i])
                {
                    foreach (Group group in category.Groups)
                    {
                        p_aMergedSet[i] = Merge(p_aMergedSet[i],
                            category.Name,
                            group.Name,
                            group.Entries[0].LanguageId);
                    }
                }
            }

            return p_aMergedSet;
        }

        /// <summary>
        /// Adds the group of the given category with the given language id to the merged array.
        /// </summary>
        /// <param name="p_aMergedArray"></param>
        /// <param name="p_strCategoryName"></param>
        /// <param name="p_strGroupName"></param>
        /// <param name="p_iLanguageId"></param>
        /// <returns></returns>
        private Category[] Merge(
            Category[] p_aMergedArray,
            string p_strCategoryName,
            string p_strGroupName,
            int p_iLanguageId
            )
        {
            // Linear search by category name; iIndex ends at the category's position, or at the
            // array length when it is absent.
            Category oCategory = null;
            int iIndex = 0;
            foreach (Category set in p_aMergedArray)
            {
                if (set.Name == p_strCategoryName)
                {
                    oCategory = set;
                    break;
                }
                iIndex++;
            }


            // For an existing category, a matching group gets the entry through AddEntry.
            // Otherwise a new group holding one weight-0 entry is appended by copying the groups
            // into an array one longer. The category is written back at iIndex and the same array
            // is returned.
            if (oCategory != null)
            {
                Group matchingGroup = null;
                int iGroupIndex = 0;

                // find the right group
                foreach (Group set in oCategory.Groups)
                {
                    if (set.Name == p_strGroupName)
                    {
                        matchingGroup = set;
                        break;
                    }

                    iGroupIndex++;
                }

                if (matchingGroup != null)
                {
                    oCategory.Groups[iGroupIndex] = AddEntry(matchingGroup, p_iLanguageId);
                }
                else
                {
                    // group not found

                    Group[] groupsNew = new Group[oCategory.Groups.Length + 1];

                    // copy existing sets
                    for (int i = 0; i < oCategory.Groups.Length; i++)
                    {
                        groupsNew[i] = oCategory.Groups[i];
                    }

                    Group newGroup = new Group();
                    newGroup.Name = p_strGroupName;
                    newGroup.Entries = new LanguageEntry[1] { 
                        new LanguageEntry(p_iLanguageId, 0d) };

                    groupsNew[oCategory.Groups.Length] = newGroup;

                    oCategory.Groups = groupsNew;
                }

                p_aMergedArray[iIndex] = oCategory;
                return p_aMergedArray;
            }
            else
            {
                // For a missing category, a new array one longer is returned, so the caller must
                // keep the returned reference. Example: merging category "B" into [A] yields [A,
                // B], where B holds one group with one weight-0 entry for the language.
                Category[] arrayNew = new Category[p_aMergedArray.Length + 1];

                // copy existing sets
                for (int i = 0; i < p_aMergedArray.Length; i++)
                {
                    arrayNew[i] = p_aMergedArray[i];
                }

                Category newCategory = new Category();
                newCategory.Name = p_strCategoryName;
                Group newGroup = new Group();
                newGroup.Name = p_strGroupName;
                newGroup.Entries = new LanguageEntry[1] { 
                    new LanguageEntry(p_iLanguageId, 0d) };

                newCategory.Groups = new Group[1] { newGroup };

                arrayNew[p_aMergedArray.Length] = newCategory;

                return arrayNew;
            }
        }

        /// <summary>
        /// Returns the group unchanged if it already has an entry for the language, so repeated
        /// merges add no duplicates. Otherwise Entries is replaced by a copy one longer that ends
        /// in a weight-0 entry. Example: ids {7, 9} plus 12 gives {7, 9, 12}; plus 9 gives {7, 9}.
        /// </summary>
        private Group AddEntry(Group p_oGroup, int p_iLanguageId)
        {
            foreach (LanguageEntry set in p_oGroup.Entries)
            {
                if (set.LanguageId == p_iLanguageId)
                {
                    return p_oGroup;
                }
            }

            LanguageEntry[] setsNew = new LanguageEntry[p_oGroup.Entries.Length + 1];
                
            // copy existing sets
            for (int i = 0; i < p_oGroup.Entries.Length; i++)
            {
                setsNew[i] = p_oGroup.Entries[i];
            }

            setsNew[p_oGroup.Entries.Length] = new LanguageEntry(p_iLanguageId, 0d);

            p_oGroup.Entries = setsNew;

            return p_oGroup;
        }     
    }
}
