using System.Threading;
using System.Collections.Generic;

namespace LanguageDetection
{
    internal class ProfileMergeWorker
    {
        private LanguageRecognizer m_oLanguageRecognition;
        private int iHashLCID;
        private Thread thread;

        private List<ProfileTable> m_lstLanguages = new List<ProfileTable>();

        internal ProfileMergeWorker(int p_iHashLCID, LanguageRecognizer p_oLanguageRecognition)
        {
            this.iHashLCID = p_iHashLCID;
            this.m_oLanguageRecognition = p_oLanguageRecognition;
        }

        internal void BeginUpdate()
        {
            if (thread != null)
                do { } while (thread.ThreadState == System.Threading.ThreadState.Running);

            m_lstLanguages.Clear();

            m_oLanguageRecognition.Data.Slots[iHashLCID].Status.Tables[0].isSorted = true;
            foreach (int item in m_oLanguageRecognition.Data.EnabledLcids)
            {
                ProfileTable oLCIDTestStatusSet = m_oLanguageRecognition.Data.Slots[iHashLCID].Status.Tables[item];
                if (!oLCIDTestStatusSet.isComplete)
                {
                    oLCIDTestStatusSet.isComplete = true;

                    if (oLCIDTestStatusSet.profiles.Length > 0)
                    { 
                        m_lstLanguages.Add(oLCIDTestStatusSet);
                    }
                }
            }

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
                    oMergedLanguageHashesSet.profiles = new Category[12][];
                    for (int i = 0; i < 12; i++)
                        oMergedLanguageHashesSet.profiles[i] = new Category[0];
                }

                foreach (ProfileTable currentLanguageHashesSet in m_lstLanguages)
                {
                    oMergedLanguageHashesSet.profiles = MergeSets(
                        currentLanguageHashesSet.profiles, oMergedLanguageHashesSet.profiles);
                }

                m_oLanguageRecognition.Data.Slots[iHashLCID].Status.Tables[0].profiles = oMergedLanguageHashesSet.profiles;
                m_oLanguageRecognition.Data.Slots[iHashLCID].Status.Tables[0].isComplete = true;
            }
        }

        private Category[][] MergeSets(
            Category[][] p_aCurrentSet,
            Category[][] p_aMergedSet)
        {
            for (int i = 0; i < p_aCurrentSet.Length; i++)
            {
                foreach (Category itemHash in p_aCurrentSet[i])
                {
                    foreach (Group hand in itemHash.Groups)
                    {
                        p_aMergedSet[i] = Merge(p_aMergedSet[i],
                            itemHash.Name,
                            hand.Name,
                            hand.Entries[0].LanguageId);
                    }
                }
            }

            return p_aMergedSet;
        }

        /// <summary>
        /// Adds the group of the given category with the given language id to the merged array.
        /// </summary>
        /// <param name="p_aMergedArray"></param>
        /// <param name="p_acuHashes"></param>
        /// <param name="p_aHandSet"></param>
        /// <param name="p_classCount"></param>
        /// <returns></returns>
        private Category[] Merge(
            Category[] p_aMergedArray,
            string p_acuHashes,
            string p_aHandSet,
            int p_classCount
            )
        {
            Category oHashFrequencySet = null;
            int iIndex = 0;
            foreach (Category set in p_aMergedArray)
            {
                if (set.Name == p_acuHashes)
                {
                    oHashFrequencySet = set;
                    break;
                }
                iIndex++;
            }


            if (oHashFrequencySet != null)
            {
                Group handSet = null;
                int iHandIndex = 0;

                // find the right hand set
                foreach (Group set in oHashFrequencySet.Groups)
                {
                    if (set.Name == p_aHandSet)
                    {
                        handSet = set;
                        break;
                    }

                    iHandIndex++;
                }

                if (handSet != null)
                {
                    oHashFrequencySet.Groups[iHandIndex] = AddEntry(handSet, p_classCount);
                }
                else
                {
                    // hand not found

                    Group[] handSetsNew = new Group[oHashFrequencySet.Groups.Length + 1];

                    // copy existing sets
                    for (int i = 0; i < oHashFrequencySet.Groups.Length; i++)
                    {
                        handSetsNew[i] = oHashFrequencySet.Groups[i];
                    }

                    Group handSetNew = new Group();
                    handSetNew.Name = p_aHandSet;
                    handSetNew.Entries = new LanguageEntry[1] { 
                        new LanguageEntry(p_classCount, 0d) };

                    handSetsNew[oHashFrequencySet.Groups.Length] = handSetNew;

                    oHashFrequencySet.Groups = handSetsNew;
                }

                p_aMergedArray[iIndex] = oHashFrequencySet;
                return p_aMergedArray;
            }
            else
            {
                Category[] arrayNew = new Category[p_aMergedArray.Length + 1];

                // copy existing sets
                for (int i = 0; i < p_aMergedArray.Length; i++)
                {
                    arrayNew[i] = p_aMergedArray[i];
                }

                Category handSetNew = new Category();
                handSetNew.Name = p_acuHashes;
                Group handHashSet = new Group();
                handHashSet.Name = p_aHandSet;
                handHashSet.Entries = new LanguageEntry[1] { 
                    new LanguageEntry(p_classCount, 0d) };

                handSetNew.Groups = new Group[1] { handHashSet };

                arrayNew[p_aMergedArray.Length] = handSetNew;

                return arrayNew;
            }
        }

        private Group AddEntry(Group p_oHandFrequencySet, int p_iClassCount)
        {
            foreach (LanguageEntry set in p_oHandFrequencySet.Entries)
            {
                if (set.LanguageId == p_iClassCount)
                {
                    return p_oHandFrequencySet;
                }
            }

            LanguageEntry[] setsNew = new LanguageEntry[p_oHandFrequencySet.Entries.Length + 1];
                
            // copy existing sets
            for (int i = 0; i < p_oHandFrequencySet.Entries.Length; i++)
            {
                setsNew[i] = p_oHandFrequencySet.Entries[i];
            }

            setsNew[p_oHandFrequencySet.Entries.Length] = new LanguageEntry(p_iClassCount, 0d);

            p_oHandFrequencySet.Entries = setsNew;

            return p_oHandFrequencySet;
        }     
    }
}
