/**
 * 数据集合类，系统启动时加载我们
 * 动态配置文件数据，以方便易用的对象集合的
 * 形式持有。
 * */

using System.IO;
using System.Linq;
using UnityEngine;


namespace Data.Containers
{
    /// <summary>
    /// Holds one container per configuration table. The private constructor leaves Instance as the
    /// single shared copy, and loadAll fills each container whose section appears in the data.
    /// </summary>
    public class GameDataManager
    {
        private GameDataManager() { }
        /// <summary>
        /// Created when the type is first initialized, so every container exists, empty, before any
        /// load.
        /// </summary>
        public static readonly GameDataManager Instance = new GameDataManager();
        
        public t_adornContainer t_adornContainer = new t_adornContainer();
        public t_adContainer t_adContainer = new t_adContainer();
        public t_motionContainer t_motionContainer = new t_motionContainer();
        public t_eftContainer t_eftContainer = new t_eftContainer();
        public t_propContainer t_propContainer = new t_propContainer();
        public t_slotIconContainer t_slotIconContainer = new t_slotIconContainer();
        public t_slotGroupContainer t_slotGroupContainer = new t_slotGroupContainer();
        public t_slotRewardContainer t_slotRewardContainer = new t_slotRewardContainer();
        public t_anythingContainer t_anythingContainer = new t_anythingContainer();
        public t_envColorContainer t_envColorContainer = new t_envColorContainer();
        public t_languageContainer t_languageContainer = new t_languageContainer();
        public t_skinContainer t_skinContainer = new t_skinContainer();
        public t_weaponContainer t_weaponContainer = new t_weaponContainer();
        public t_skillContainer t_skillContainer = new t_skillContainer();
        public t_monsterContainer t_monsterContainer = new t_monsterContainer();
        public t_levelContainer t_levelContainer = new t_levelContainer();
        public t_zoneContainer t_zoneContainer = new t_zoneContainer();
        
        /// <summary>
        /// Reads data as a run of sections, each led by three ints: a tag naming the table, a body
        /// length and a row count. A known tag hands the stream to its container, which reads
        /// rowCount rows itself. Any other section is skipped by its length. Containers whose tags
        /// are absent keep whatever they held before.
        /// </summary>
        public void loadAll(byte[] data)
        {
            DataInputStream dis = new DataInputStream(new MemoryStream(data));
            // Sections are read back to back, so each one must leave the stream exactly at the
            // next header.
            while (dis.Available() > 0)
            {
                bool loaded = false;
                int tag = dis.ReadInt();
                int allLength = dis.ReadInt();
                int rowCount = dis.ReadInt();
                // Tag 0 marks a section to pass over without reading rows; for example, allLength
                // 40 skips the 40 bytes that follow the header.
                if (tag == 0) {
                    dis.Skip(allLength);
                    continue;
                }
				// Each tag selects one container. allLength is not consulted on this path, so how
				// far the stream moves depends only on what the beans read.
				if(tag == 1086628090) {
					this.t_adornContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 1902935773) {
					this.t_adContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 2122126387) {
					this.t_motionContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 298191637) {
					this.t_eftContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 1899972006) {
					this.t_propContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 2055453880) {
					this.t_slotIconContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 1828203611) {
					this.t_slotGroupContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 2005938690) {
					this.t_slotRewardContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 1963277387) {
					this.t_anythingContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 1299384343) {
					this.t_envColorContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 670122293) {
					this.t_languageContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 1308269664) {
					this.t_skinContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 202027745) {
					this.t_weaponContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 1987753268) {
					this.t_skillContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 1122672959) {
					this.t_monsterContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 791787592) {
					this.t_levelContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
				else if(tag == 1133221491) {
					this.t_zoneContainer.loadDataFromBin(dis, rowCount);
					loaded = true;
				}
                // Unmatched tags are skipped by allLength, which keeps later sections aligned.
                if (!loaded) {
                    dis.Skip(allLength);
                    continue;
                }
            }
            // Reached only after the loop finds no bytes left.
            dis.Close();
        }
    }
}
