/*
 * Job that reads the device's group list over a Bp connection and replaces the groups held by the
 * device's section manager. A first GroupLists request returns the group count as one byte. Each
 * group is then requested by its index and parsed from the reply. The manager's groups are cleared
 * only after every group has parsed, so a parse failure, which becomes a UserException, leaves the
 * old groups in place. The texts the section manager needs are fetched afterwards.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using MelriNo;
using MelriNo.Io;
using MelriNo.Jobs;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Sections;

#endregion

namespace MelriNo.Hsi.Jobs
    {
    public class ReceiveGroupsJobClass : JobClass
        {
        #region ReceiveGroupsJobClass(DeviceClass device)

        public ReceiveGroupsJobClass(DeviceClass device) : base(device)
            {
            }

        #endregion

        #region void ExecuteEmbeddedBp(BpConnectionClass connection)

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
            {
            progressValue = 0;
            progressText = HsiLibrary.Texts.RgjReadingGroups;

            //
            // a) Get Dimension
            //    Send0, Receive1
            // b) For Dimension : Get Group n
            //    Send: GroupIndex
            //    Receive: Groups
            //
            connection.Prepare(device, MessageNumberEnum.GroupLists);
            connection.Transfer(0x0001);
            int groupCount = connection.Reader.ReadByte();

            // Progress is split into count + 1 parts. With 3 groups, each request adds 0.25,
            // leaving the last quarter for the text step. The + 1 also keeps the divisor above
            // zero when the device reports no groups.
            float timePerDimension = 1.0f / (groupCount + 1);
            List<GroupClass> groups = new List<GroupClass>(groupCount);
            for (int i = 0; i < groupCount; i++)
                {
                progressValue += timePerDimension;

                connection.Prepare(device, MessageNumberEnum.GroupLists);
                connection.Writer.WriteByte((byte)i);
                connection.Transfer(0x0005);

                try
                    {
                    GroupClass group = GroupClass.CreateFromBuffer(connection.Reader);
                    groups.Add(group);
                    }
                catch(Exception exc)
                    {
                    throw new UserException(HsiLibrary.Texts.RgjError, exc);
                    }
                }

            device.SectionManager.ClearGroups();
            foreach(GroupClass group in groups)
                {
                device.SectionManager.AddGroup(group);
                }

            // Show Texts
            ProvideText(connection, device.SectionManager);

            progressValue = 1.0f;
            progressText = HsiLibrary.Texts.RgjFinished;
            }

        #endregion
        }
    }
