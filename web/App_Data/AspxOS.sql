-- AspxOS.sql: schema and seed data for the AspxOS portal (SQL Server syntax).
-- Batches are separated by lines holding only GO.
-- Part 1: the tables of TeldeLix D2_2_4 (TeldeLix/TeldeLix.CreateTables.cs), one batch per
-- switch case, statements copied verbatim from its strSQL.Append(...) literals, one per line.
-- Cases 1-45 exist except 16 and 28, so there are 43 tables (case 42 creates P_QZ_N5_0).
-- Part 2: the seed rows the jobs need.

-- D2_2_4 case 1: P_QZ_B1
CREATE TABLE [dbo].[P_QZ_B1] ([B1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [SubID] [decimal](18, 0) NULL , [B1_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B1_2] [int] NULL , [B1_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B1_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B1_5] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NULL , [B1_6] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B1_7] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B1_8] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [B1_9] [datetime] NULL , [B1_10] [int] NULL , [B1_11] [int] NULL , [B1_12] [int] NULL , [B1_13] [int] NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B1] ON [dbo].[P_QZ_B1]([B1_5] DESC , [SubID] DESC , [B1_2]) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B1_1] ON [dbo].[P_QZ_B1]([B1_5] DESC , [SubID] DESC , [B1_2], [B1_3], [B1_4]) ON [PRIMARY]
GO
-- D2_2_4 case 2: P_QZ_B2
CREATE TABLE [dbo].[P_QZ_B2] ([B6_ID] [decimal](18, 0) NOT NULL , [B5_TB] [int] NOT NULL , [B5_ID] [decimal](18, 0) NOT NULL , [B1_ID] [decimal](18, 0) NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_1] [datetime] NULL , [B6_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_5] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B6_6] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_7] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B6_13] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_14] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL , [B6_17] [int] NULL , [B6_18] [nvarchar] (7) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B2_7] ON [dbo].[P_QZ_B2]([B6_7] DESC , [B6_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B2] ON [dbo].[P_QZ_B2]([B6_ID] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B2_1] ON [dbo].[P_QZ_B2]([B5_TB] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B2_2] ON [dbo].[P_QZ_B2]([B5_ID] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B2_3] ON [dbo].[P_QZ_B2]([B1_ID] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B2_4] ON [dbo].[P_QZ_B2]([U1_1] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B2_6] ON [dbo].[P_QZ_B2]([B6_7] DESC) ON [PRIMARY]
GO
-- D2_2_4 case 3: P_QZ_B3
CREATE TABLE [dbo].[P_QZ_B3] ([B6_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B5_TB] [int] NULL , [B1_ID] [decimal](18, 0) NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_1] [datetime] NULL , [B6_2] [datetime] NULL , [B6_3] [int] NULL , [B6_3_2] [int] NULL , [B6_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_5] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B6_6] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_7] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B6_8] [datetime] NULL , [B6_9] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_10] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_13] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_14] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL , [B6_17] [int] NULL , [B6_18] [nvarchar] (7) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B3_8] ON [dbo].[P_QZ_B3]([B1_ID] DESC , [B6_2] DESC , [B6_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3] ON [dbo].[P_QZ_B3]([B6_ID] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_1] ON [dbo].[P_QZ_B3]([B6_1] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_2] ON [dbo].[P_QZ_B3]([B6_2] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_3] ON [dbo].[P_QZ_B3]([B1_ID] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_4] ON [dbo].[P_QZ_B3]([B6_7] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_5] ON [dbo].[P_QZ_B3]([U1_1] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_6] ON [dbo].[P_QZ_B3]([U1_1_2] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_7] ON [dbo].[P_QZ_B3]([B6_7] DESC , [B6_2] DESC , [B6_1] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_9] ON [dbo].[P_QZ_B3]([B5_TB] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_10] ON [dbo].[P_QZ_B3]([B6_2] DESC , [B6_1] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_11] ON [dbo].[P_QZ_B3]([B6_1] DESC , [B6_2] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_12] ON [dbo].[P_QZ_B3]([U1_1] DESC , [B6_1] DESC , [B6_2] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_13] ON [dbo].[P_QZ_B3]([U1_1_2] DESC , [B6_2] DESC , [B6_1] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_14] ON [dbo].[P_QZ_B3]([U1_1] DESC , [B6_2] DESC , [B6_1] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_15] ON [dbo].[P_QZ_B3]([B6_3_2] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_16] ON [dbo].[P_QZ_B3]([B6_10] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B3_17] ON [dbo].[P_QZ_B3]([B6_17] DESC) ON [PRIMARY]
GO
-- D2_2_4 case 4: P_QZ_B4
CREATE TABLE [dbo].[P_QZ_B4] ([B4_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B1_ID] [text] COLLATE Chinese_PRC_CI_AS NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B4] ON [dbo].[P_QZ_B4]([U1_1] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 5: P_QZ_B5_0
CREATE TABLE [dbo].[P_QZ_B5_0] ([B5_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B6_ID] [decimal](18, 0) NOT NULL , [SubID] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_1] [datetime] NULL , [B6_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_5] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B6_6] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_7] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B6_10] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_11] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_12] [int] NULL , [B6_13] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_14] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL , [B6_15] [text] COLLATE Chinese_PRC_CI_AS NULL , [B6_16] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_17] [int] NULL , [B6_18] [nvarchar] (7) COLLATE Chinese_PRC_CI_AS NULL , [B6_19] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_20] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_21] [nvarchar] (4000) COLLATE Chinese_PRC_CI_AS NULL , [B6_22] [nvarchar] (4000) COLLATE Chinese_PRC_CI_AS NULL , [B6_23] [text] COLLATE Chinese_PRC_CI_AS NULL , [B6_24] [text] COLLATE Chinese_PRC_CI_AS NULL , [B6_25] [text] COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B5_4] ON [dbo].[P_QZ_B5_0]([B6_ID] DESC, [SubID], [B6_1]) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B5] ON [dbo].[P_QZ_B5_0]([B6_ID] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B5_1] ON [dbo].[P_QZ_B5_0]([B6_1] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B5_2] ON [dbo].[P_QZ_B5_0]([B6_7] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B5_3] ON [dbo].[P_QZ_B5_0]([B6_17] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B5_5] ON [dbo].[P_QZ_B5_0]([B6_10] DESC) ON [PRIMARY]
GO
-- D2_2_4 case 6: P_QZ_B12
CREATE TABLE [dbo].[P_QZ_B12] ([B12_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B12_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [B12_2] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B12_3] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B12_4] [text] COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B12_1] ON [dbo].[P_QZ_B12]([B12_2] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B12] ON [dbo].[P_QZ_B12]([B12_ID] DESC) ON [PRIMARY]
GO
-- D2_2_4 case 7: P_QZ_B7
CREATE TABLE [dbo].[P_QZ_B7] ([B7_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B7_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B7_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B7_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B7] ON [dbo].[P_QZ_B7]([B7_3] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 8: P_QZ_B8
CREATE TABLE [dbo].[P_QZ_B8] ([B8_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B8_1] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B8_2] [nvarchar] (5) COLLATE Chinese_PRC_CI_AS NULL , [B8_3] [nvarchar] (5) COLLATE Chinese_PRC_CI_AS NULL , [B8_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B8_5] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B8_6] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B8_7] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B8_8] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [B8_9] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B8_10] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B8] ON [dbo].[P_QZ_B8]([B8_ID]) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B8_1] ON [dbo].[P_QZ_B8]([B8_4] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 9: P_QZ_B9
CREATE TABLE [dbo].[P_QZ_B9] ([B9_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B5_ID] [decimal](18, 0) NULL , [B5_TB] [int] NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B9_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B9_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B9_3] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B9_4] [datetime] NULL , [B9_5] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B9_3] ON [dbo].[P_QZ_B9]([B9_5] DESC , [U1_1] DESC , [B9_4] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B9] ON [dbo].[P_QZ_B9]([B9_ID] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B9_1] ON [dbo].[P_QZ_B9]([U1_1] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B9_2] ON [dbo].[P_QZ_B9]([B9_5] DESC) ON [PRIMARY]
GO
-- D2_2_4 case 10: P_QZ_B10
CREATE TABLE [dbo].[P_QZ_B10] ([B10_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B10_1] [int] NULL , [B10_2] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B10_4] [int] NULL , [B10_5] [int] NULL , [B10_6] [int] NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B10] ON [dbo].[P_QZ_B10]([B10_ID]) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B10_1] ON [dbo].[P_QZ_B10]([B10_2] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B10_2] ON [dbo].[P_QZ_B10]([B10_ID] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 11: P_QZ_B11
CREATE TABLE [dbo].[P_QZ_B11] ([B11_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B1_ID] [decimal](18, 0) NULL , [B11_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B11_2] [text] COLLATE Chinese_PRC_CI_AS NULL , [B11_3] [datetime] NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B11] ON [dbo].[P_QZ_B11]([B1_ID] DESC , [B11_3] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 12: P_QZ_MB
CREATE TABLE [dbo].[P_QZ_MB] ([MB_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [M1_1] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [M1_2] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [M1_3] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [M1_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [M1_5] [text] COLLATE Chinese_PRC_CI_AS NULL , [M1_6] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_MB] ON [dbo].[P_QZ_MB]([M1_1] DESC , [M1_2] DESC , [M1_4] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 13: P_QZ_S1
CREATE TABLE [dbo].[P_QZ_S1] ([S1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [S1_1] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NULL , [S1_2] [text] COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
GO
-- D2_2_4 case 14: P_QZ_U1
CREATE TABLE [dbo].[P_QZ_U1] ([U1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_3] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [U1_4] [datetime] NULL , [U1_5] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U1_6] [datetime] NULL , [U1_7] [nvarchar] (40) COLLATE Chinese_PRC_CI_AS NULL , [U1_8] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U1_9] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U1_10] [nvarchar] (60) COLLATE Chinese_PRC_CI_AS NULL , [U1_11] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [U1_12] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_13] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U1_14] [numeric](18, 0) NULL , [U1_15] [numeric](18, 0) NULL , [U1_16] [numeric](18, 0) NULL , [U1_17] [numeric](18, 0) NULL , [U1_18] [numeric](18, 0) NULL , [U1_19] [numeric](18, 0) NULL , [U1_20] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U1_21] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U1_22] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U1_23] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NULL , [U1_24] [int] NULL , [U1_25] [datetime] NULL , [U1_26] [int] NULL , [U1_27] [int] NULL , [U1_28] [int] NULL , [U1_29] [float] NULL , [U1_30] [float] NULL , [U1_31] [float] NULL , [U1_32] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [U1_33] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [U1_34] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_U1_20] ON [dbo].[P_QZ_U1]([U1_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1] ON [dbo].[P_QZ_U1]([U1_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_1] ON [dbo].[P_QZ_U1]([U1_5] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_2] ON [dbo].[P_QZ_U1]([U1_6] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_3] ON [dbo].[P_QZ_U1]([U1_8] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_4] ON [dbo].[P_QZ_U1]([U1_14] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_5] ON [dbo].[P_QZ_U1]([U1_15] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_6] ON [dbo].[P_QZ_U1]([U1_16] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_7] ON [dbo].[P_QZ_U1]([U1_17] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_8] ON [dbo].[P_QZ_U1]([U1_18] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_9] ON [dbo].[P_QZ_U1]([U1_19] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_10] ON [dbo].[P_QZ_U1]([U1_21] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_11] ON [dbo].[P_QZ_U1]([U1_22] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_12] ON [dbo].[P_QZ_U1]([U1_24] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_13] ON [dbo].[P_QZ_U1]([U1_25] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_14] ON [dbo].[P_QZ_U1]([U1_26] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_15] ON [dbo].[P_QZ_U1]([U1_27] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_16] ON [dbo].[P_QZ_U1]([U1_28] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_17] ON [dbo].[P_QZ_U1]([U1_29] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_18] ON [dbo].[P_QZ_U1]([U1_30] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_19] ON [dbo].[P_QZ_U1]([U1_31] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U1_21] ON [dbo].[P_QZ_U1]([U1_9] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 15: P_QZ_U1_1
CREATE TABLE [dbo].[P_QZ_U1_1] ([ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_3] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U1_4] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [U1_5] [datetime] NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_U1_1_1] ON [dbo].[P_QZ_U1_1]([U1_1] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 17: P_QZ_U3
CREATE TABLE [dbo].[P_QZ_U3] ([U3_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [U3_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [U3_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_U3_1] ON [dbo].[P_QZ_U3]([U3_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U3] ON [dbo].[P_QZ_U3]([U1_1] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 18: P_QZ_U4
CREATE TABLE [dbo].[P_QZ_U4] ([U4_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [SubID] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U4_1] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL , [U4_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_U4] ON [dbo].[P_QZ_U4]([U1_1]) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U4_1] ON [dbo].[P_QZ_U4]([SubID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U4_2] ON [dbo].[P_QZ_U4]([U4_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U4_3] ON [dbo].[P_QZ_U4]([U4_2] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U4_4] ON [dbo].[P_QZ_U4]([U4_ID] DESC , [SubID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U4_5] ON [dbo].[P_QZ_U4]([U4_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U4_6] ON [dbo].[P_QZ_U4]([U1_1] DESC , [U4_ID] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 19: P_QZ_U5
CREATE TABLE [dbo].[P_QZ_U5] ([U5_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U5_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U5_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U5_3] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_U5] ON [dbo].[P_QZ_U5]([U1_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U5_1] ON [dbo].[P_QZ_U5]([U5_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U5_2] ON [dbo].[P_QZ_U5]([U1_1] DESC , [U5_ID] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 20: P_QZ_U6
CREATE TABLE [dbo].[P_QZ_U6] ([U6_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U6_1] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL , [U6_2] [text] COLLATE Chinese_PRC_CI_AS NULL , [U6_3] [datetime] NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_U6] ON [dbo].[P_QZ_U6]([U1_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U6_1] ON [dbo].[P_QZ_U6]([U6_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U6_2] ON [dbo].[P_QZ_U6]([U1_1] DESC , [U6_3] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 21: P_QZ_U7
CREATE TABLE [dbo].[P_QZ_U7] ([U7_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U7_1] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL , [U7_2] [text] COLLATE Chinese_PRC_CI_AS NULL , [U7_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U7_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U7_5] [datetime] NULL , [U7_6] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U1_1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_U7_3] ON [dbo].[P_QZ_U7]([U1_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U7] ON [dbo].[P_QZ_U7]([U7_3] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U7_1] ON [dbo].[P_QZ_U7]([U7_4] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U7_2] ON [dbo].[P_QZ_U7]([U1_1_2] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U7_4] ON [dbo].[P_QZ_U7]([U7_5] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U7_5] ON [dbo].[P_QZ_U7]([U1_1_2] DESC , [U7_5] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U7_6] ON [dbo].[P_QZ_U7]([U1_1] DESC , [U7_5] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 22: P_QZ_U8
CREATE TABLE [dbo].[P_QZ_U8] ([U8_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NOT NULL , [U8_1] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL , [U8_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_U8_4] ON [dbo].[P_QZ_U8]([U1_1] DESC , [U8_1] DESC , [U8_2] DESC , [U8_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U8] ON [dbo].[P_QZ_U8]([U8_ID] DESC) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U8_1] ON [dbo].[P_QZ_U8]([U1_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U8_2] ON [dbo].[P_QZ_U8]([U8_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U8_3] ON [dbo].[P_QZ_U8]([U8_2] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 23: P_QZ_U9
CREATE TABLE [dbo].[P_QZ_U9] ([U9_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_U9] ON [dbo].[P_QZ_U9]([U1_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U9_1] ON [dbo].[P_QZ_U9]([U1_1_2] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U9_2] ON [dbo].[P_QZ_U9]([U1_1] DESC , [U1_1_2] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U9_3] ON [dbo].[P_QZ_U9]([U9_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U9_4] ON [dbo].[P_QZ_U9]([U1_1] DESC , [U9_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_U9_5] ON [dbo].[P_QZ_U9]([U1_1_2] DESC , [U9_ID] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 24: P_QZ_BT1
CREATE TABLE [dbo].[P_QZ_BT1] ([BT1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B1_ID] [decimal](18, 0) NULL , [BT1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [BT1_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [BT1_3] [text] COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_BT1] ON [dbo].[P_QZ_BT1]([B1_ID] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 25: P_QZ_W1
CREATE TABLE [dbo].[P_QZ_W1] ([W1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [W1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [W1_2] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NULL , [W1_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [W1_4] [text] COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_W1] ON [dbo].[P_QZ_W1]([W1_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_W1_1] ON [dbo].[P_QZ_W1]([W1_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_W1_2] ON [dbo].[P_QZ_W1]([W1_1] DESC , [W1_3] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 26: P_QZ_W2
CREATE TABLE [dbo].[P_QZ_W2] ([W2_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [W2_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [W2_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [W2_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [W2_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [W2_5] [int] NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_W2_4] ON [dbo].[P_QZ_W2]([W2_4] DESC , [W2_3] DESC , [W2_5] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_W2] ON [dbo].[P_QZ_W2]([W2_5] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_W2_1] ON [dbo].[P_QZ_W2]([W2_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_W2_2] ON [dbo].[P_QZ_W2]([W2_2] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_W2_3] ON [dbo].[P_QZ_W2]([W2_4] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 27: P_QZ_FTP
CREATE TABLE [dbo].[P_QZ_FTP] ([FTP_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [SubID] [decimal](18, 0) NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [FTP1_1] [int] NULL , [FTP1_2] [int] NULL , [FTP1_3] [datetime] NULL , [FTP1_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [FTP1_5] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [FTP1_6] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [D] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
GO
-- D2_2_4 case 29: P_QZ_B13
CREATE TABLE [dbo].[P_QZ_B13] ([B13_2] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL , [B13_3] [int] NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B13] ON [dbo].[P_QZ_B13]([B13_2] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 30: P_QZ_B14
CREATE TABLE [dbo].[P_QZ_B14] ([B14_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B14_1] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL , [B14_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B14_3] [datetime] NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B14] ON [dbo].[P_QZ_B14]([B14_1] DESC , [B14_3] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_B14_1] ON [dbo].[P_QZ_B14]([B14_1] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 31: P_QZ_B15
CREATE TABLE [dbo].[P_QZ_B15] ([B15_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B15_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [B15_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B15_3] [text] COLLATE Chinese_PRC_CI_AS NULL , [B15_4] [text] COLLATE Chinese_PRC_CI_AS NULL , [B15_5] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_B15] ON [dbo].[P_QZ_B15]([B15_2]) ON [PRIMARY]
GO
-- D2_2_4 case 32: P_QZ_SJ
CREATE TABLE [dbo].[P_QZ_SJ] ([SJ_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [ID] [decimal](18, 0) NULL , [SJ_1] [nvarchar] (4) COLLATE Chinese_PRC_CI_AS NULL , [SJ_2] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL , [SJ_3] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [SJ_4] [datetime] NULL , [SJ_5] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_SJ_3] ON [dbo].[P_QZ_SJ]([SJ_1] DESC , [ID] DESC , [SJ_2] DESC , [SJ_4] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_SJ] ON [dbo].[P_QZ_SJ]([ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_SJ_1] ON [dbo].[P_QZ_SJ]([SJ_1] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_SJ_2] ON [dbo].[P_QZ_SJ]([SJ_1] DESC , [SJ_2] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_SJ_4] ON [dbo].[P_QZ_SJ]([SJ_3] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_SJ_5] ON [dbo].[P_QZ_SJ]([SJ_4] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 33: P_QZ_PB1
CREATE TABLE [dbo].[P_QZ_PB1] ([PB1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [B1_ID] [decimal](18, 0) NULL , [PB1_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [PB1_2] [float] NULL , [PB1_3] [datetime] NULL , [PB1_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_PB1_1] ON [dbo].[P_QZ_PB1]([PB1_4] DESC , [B1_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_PB1] ON [dbo].[P_QZ_PB1]([PB1_ID] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 34: P_QZ_PB2
CREATE TABLE [dbo].[P_QZ_PB2] ([PB2_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [PB1_ID] [decimal](18, 0) NULL , [PB2_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [PB2_2] [text] COLLATE Chinese_PRC_CI_AS NULL , [PB2_3] [text] COLLATE Chinese_PRC_CI_AS NULL , [PB2_4] [text] COLLATE Chinese_PRC_CI_AS NULL , [PB2_5] [float] NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_PB2_1] ON [dbo].[P_QZ_PB2]([PB1_ID] DESC , [PB2_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_PB2] ON [dbo].[P_QZ_PB2]([PB2_ID] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 35: P_QZ_Count
CREATE TABLE [dbo].[P_QZ_Count] ([Count_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B1_ID] [decimal](18, 0) NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [Count_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [Count_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [Count_3] [datetime] NULL , [Count_4] [int] NULL , [Count_5] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [Count_6] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [Count_7] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [Count_8] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [Count_9] [int] NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_Count_2] ON [dbo].[P_QZ_Count]([Count_9] DESC , [B1_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_Count] ON [dbo].[P_QZ_Count]([Count_4] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_Count_1] ON [dbo].[P_QZ_Count]([Count_9] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 36: P_QZ_Count1
CREATE TABLE [dbo].[P_QZ_Count1] ([U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [Count1_1] [nvarchar] (1500) COLLATE Chinese_PRC_CI_AS NULL , [Count1_2] [datetime] NULL , [Count1_3] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_Count1_1] ON [dbo].[P_QZ_Count1]([Count1_2] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_Count1] ON [dbo].[P_QZ_Count1]([Count1_2] DESC , [U1_1] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 37: P_QZ_Count2
CREATE TABLE [dbo].[P_QZ_Count2] ([Count2_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [Count2_1] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [Count2_2] [int] NULL , [Count2_3] [int] NULL , [Count2_4] [int] NULL , [Count2_5] [int] NULL , [Count2_6] [int] NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_Count2] ON [dbo].[P_QZ_Count2]([Count2_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_Count2_1] ON [dbo].[P_QZ_Count2]([Count2_ID] DESC , [U1_1] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 38: P_QZ_PB3
CREATE TABLE [dbo].[P_QZ_PB3] ([PB3_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [PB3_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_PB3] ON [dbo].[P_QZ_PB3]([PB3_ID] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 39: P_QZ_PB4
CREATE TABLE [dbo].[P_QZ_PB4] ([PB4_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [PB3_ID] [decimal](18, 0) NULL , [PB4_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [PB4_2] [text] COLLATE Chinese_PRC_CI_AS NULL , [PB4_3] [text] COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_PB4] ON [dbo].[P_QZ_PB4]([PB3_ID] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 40: P_QZ_N1
CREATE TABLE [dbo].[P_QZ_N1] ([N1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [N5_TB] [int] NULL , [B1_ID] [decimal](18, 0) NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [N1_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [N1_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,[N1_3] [datetime] NULL , [N1_4] [int] NULL , [N1_5] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [N1_6] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [N1_7] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,[N1_8] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [N1_9] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_N1_5] ON [dbo].[P_QZ_N1]([B1_ID] DESC , [N1_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_N1] ON [dbo].[P_QZ_N1]([N1_2] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_N1_1] ON [dbo].[P_QZ_N1]([N1_8]) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_N1_2] ON [dbo].[P_QZ_N1]([N1_6]) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_N1_3] ON [dbo].[P_QZ_N1]([N1_5]) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_N1_4] ON [dbo].[P_QZ_N1]([U1_1]) ON [PRIMARY]
GO
-- D2_2_4 case 41: P_QZ_N2
CREATE TABLE [dbo].[P_QZ_N2] ([N2_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [N1_ID] [decimal](18, 0) NULL , [SubID] [decimal](18, 0)NULL , [N2_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [N2_2] [datetime] NULL , [N2_3] [int] NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_N2] ON [dbo].[P_QZ_N2]([N1_ID] DESC , [N2_3], [N2_ID] DESC , [SubID] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 42: P_QZ_N5_0
CREATE TABLE [dbo].[P_QZ_N5_0] ([N5_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [N1_ID] [decimal](18, 0) NULL , [N2_ID] [decimal](18, 0) NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [N5_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [N5_2] [datetime] NULL , [N5_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [N5_4] [text] COLLATE Chinese_PRC_CI_AS NULL , [N5_5] [text] COLLATE Chinese_PRC_CI_AS NULL , [N5_6] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON[PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_N5_0] ON [dbo].[P_QZ_N5_0]([N1_ID] DESC , [N2_ID] DESC , [N5_ID] DESC , [N5_3] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_N5_0_1] ON [dbo].[P_QZ_N5_0]([N1_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_N5_0_2] ON [dbo].[P_QZ_N5_0]([U1_1] DESC , [N5_3] DESC ) ON [PRIMARY]
GO
-- D2_2_4 case 43: P_QZ_N9
CREATE TABLE [dbo].[P_QZ_N9] ([N9_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [N5_ID] [decimal](18, 0) NULL , [N5_TB] [int] NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [N9_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [N9_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,[N9_3] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [N9_4] [datetime] NULL , [N9_5] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_N9_3] ON [dbo].[P_QZ_N9]([N9_ID] DESC ) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_N9] ON [dbo].[P_QZ_N9]([N9_5]) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_N9_1] ON [dbo].[P_QZ_N9]([U1_1]) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_N9_2] ON [dbo].[P_QZ_N9]([N9_3]) ON [PRIMARY]
GO
-- D2_2_4 case 44: P_QZ_AD1
CREATE TABLE [dbo].[P_QZ_AD1] ([AD1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [AD1_1] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [AD1_2] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [AD1_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [AD1_4] [int] NULL , [AD1_5] [int] NULL ,[AD1_6] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [AD1_7] [decimal](18, 0) NULL , [AD1_8] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [AD1_9] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [AD1_10] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [AD1_11] [datetime] NULL , [AD1_12] [text] COLLATE Chinese_PRC_CI_AS NULL , [AD1_13] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [AD1_14] [int] NULL ,[AD1_15] [datetime] NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
CREATE  CLUSTERED  INDEX [IX_P_QZ_G2] ON [dbo].[P_QZ_AD1]([U1_1]) ON [PRIMARY]
CREATE  INDEX [IX_P_QZ_AD1] ON [dbo].[P_QZ_AD1]([AD1_13], [AD1_1], [AD1_6]) ON [PRIMARY]
GO
-- D2_2_4 case 45: P_QZ_AD2
CREATE TABLE [dbo].[P_QZ_AD2] ([AD2_ID] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NOT NULL , [AD2_1] [int] NOT NULL , [Ad2_2] [int] NOT NULL , [Ad2_3_1] [int] NULL , [Ad2_3_2] [int] NULL , [Ad2_3_3] [int] NULL , [Ad2_3_4] [int] NULL , [Ad2_4_1] [int] NULL , [Ad2_4_2] [int] NULL , [Ad2_4_3] [int] NULL , [Ad2_4_4] [int] NULL , [Ad2_5] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]
GO

-- ===== P_QZ_S1: settings (S1_1 key, S1_2 value; read by GetSet(key)) =====
-- Every other GetSet key used by the pages has an in-code default when the value is ""
-- (if(x!="") x=Convert...; / if(x=="") x="180"; / switch default / compare / IsIN).
-- 0: site name, written into <title> and <!--网站名称--> (LanlaDex/LanlaDex.aspx.cs:163,195; MelreLix/MelreLix.TopicPosts.cs:705)
INSERT INTO P_QZ_S1 (S1_1, S1_2) VALUES (N'0', N'社区门户')
GO

-- ===== P_QZ_U1: the admin account (password admin888, U1_3 = MD5 of UTF-8 bytes, 32 uppercase hex) =====
INSERT INTO P_QZ_U1 (U1_1, U1_2, U1_3, U1_4, U1_5, U1_6, U1_7, U1_8, U1_9, U1_10, U1_11, U1_12, U1_13, U1_14, U1_15, U1_16, U1_17, U1_18, U1_19, U1_20, U1_21, U1_22, U1_23, U1_24, U1_25, U1_26, U1_27, U1_28, U1_29, U1_30, U1_31, U1_32, U1_33, U1_34) VALUES (N'admin', N'', N'7FEF6171469E80D32C0559F88B377245', '2026-01-01 00:00:00', N'admin@localhost', '2026-01-01 00:00:00', N'127.0.0.1', N'N', N'1', N'face/10000.gif', N'', N'', N'', 0, 0, 0, 0, 0, 0, N'', N'Y', N'1', N'', 0, '2026-01-01 00:00:00', 0, 0, 0, 0, 0, 0, N'', N'', N'0')
GO

-- ===== P_QZ_U3: powers. One row per (account, power code, level): U1_1 account, U3_1 code, U3_2 level. =====
-- User_Power(name,code,level) is Y when a row (U1_1=name, U3_1=code, U3_2=level) exists;
-- User_U3_2_Get(name,"A0") gives U3_2 (callers accept 1 or 2, TeldeLix/TeldeLix.Ads.cs:406-416).
-- A0/1: 站长 webmaster (MelreLix/MelreLix.ReadRights.cs:357)
INSERT INTO P_QZ_U3 (U1_1, U3_1, U3_2) VALUES (N'admin', N'A0', N'1')
-- A0/2: 系统事务员 system admin: GetPower("A0","2") on the admin pages (TeldeLix/TeldeLix.Domains.cs:51); MelreLix.ReadRights.cs:361
INSERT INTO P_QZ_U3 (U1_1, U3_1, U3_2) VALUES (N'admin', N'A0', N'2')
-- A1/2: mail / member details (TeldeLix/TeldeLix.MassMail.cs:203; AspxOS_EvviTor/AspxOS_User.cs:470)
INSERT INTO P_QZ_U3 (U1_1, U3_1, U3_2) VALUES (N'admin', N'A1', N'2')
-- A1/3: custom web pages (TeldeLix/TeldeLix.CategoryEditPagesBackup.cs:260)
INSERT INTO P_QZ_U3 (U1_1, U3_1, U3_2) VALUES (N'admin', N'A1', N'3')
-- A1/4: 社区总管 community manager (MelreLix/MelreLix.ReadRights.cs:221,365; MelreLix.Uploads.cs:728)
INSERT INTO P_QZ_U3 (U1_1, U3_1, U3_2) VALUES (N'admin', N'A1', N'4')
-- A2/2: mail / online-user details (TeldeLix/TeldeLix.MassMail.cs:203; AspxOS_EvviTor/AspxOS_User.cs:3237)
INSERT INTO P_QZ_U3 (U1_1, U3_1, U3_2) VALUES (N'admin', N'A2', N'2')
-- A3/2: custom web pages (TeldeLix/TeldeLix.CategoryEditPagesBackup.cs:260)
INSERT INTO P_QZ_U3 (U1_1, U3_1, U3_2) VALUES (N'admin', N'A3', N'2')
-- A4/5: 论坛管理员 forum admin (MelreLix/MelreLix.ReadRights.cs:369; AspxOS_EvviTor/AspxOS_Upload.cs:30)
INSERT INTO P_QZ_U3 (U1_1, U3_1, U3_2) VALUES (N'admin', N'A4', N'5')
-- A4/7: forum approval (MelreLix/MelreLix.Uploads.cs:728; MelreLix.Moderation.cs:569)
INSERT INTO P_QZ_U3 (U1_1, U3_1, U3_2) VALUES (N'admin', N'A4', N'7')
-- A5/6: news admin (LanlaDex/LanlaDex.Titles.cs:195)
INSERT INTO P_QZ_U3 (U1_1, U3_1, U3_2) VALUES (N'admin', N'A5', N'6')
-- A12/1: rating admin (AspxOS_PB/AspxOS_PB.cs:220)
INSERT INTO P_QZ_U3 (U1_1, U3_1, U3_2) VALUES (N'admin', N'A12', N'1')
-- A14/1: ad admin: GetPower("A14","1") (TeldeLix/TeldeLix.AdPrices.cs:334; TelvoNo/TelvoNo.cs:236)
INSERT INTO P_QZ_U3 (U1_1, U3_1, U3_2) VALUES (N'admin', N'A14', N'1')
GO

-- ===== P_QZ_B1: category tree, rows as D3_1_1 (root, SubID=0) and D3_1_7 (child) insert them =====
-- (TeldeLix/TeldeLix.Categories.cs:445, TeldeLix.CategoryEditPagesBackup.cs:143). SubID parent B1_ID (0 = root), B1_1 name,
-- B1_2 order (smaller first), B1_3 Y = shown, B1_4 Y = open, B1_5 module code (B forum, N news, PB rating),
-- B1_6..B1_8 empty (last post title/author/id), B1_9 time, B1_10..B1_13 0 (topics/posts/new/pending).
-- B1_ID is the identity: on the empty database these rows get 1..8 in this order, and SubID refers to them.
-- B1_ID 1
INSERT INTO P_QZ_B1 (SubID, B1_1, B1_2, B1_3, B1_4, B1_5, B1_6, B1_7, B1_8, B1_9, B1_10, B1_11, B1_12, B1_13) VALUES (0, N'社区论坛', 1, N'Y', N'Y', N'B', N'', N'', N'', '2026-01-01 00:00:00', 0, 0, 0, 0)
-- B1_ID 2
INSERT INTO P_QZ_B1 (SubID, B1_1, B1_2, B1_3, B1_4, B1_5, B1_6, B1_7, B1_8, B1_9, B1_10, B1_11, B1_12, B1_13) VALUES (1, N'综合讨论', 1, N'Y', N'Y', N'B', N'', N'', N'', '2026-01-01 00:00:00', 0, 0, 0, 0)
-- B1_ID 3
INSERT INTO P_QZ_B1 (SubID, B1_1, B1_2, B1_3, B1_4, B1_5, B1_6, B1_7, B1_8, B1_9, B1_10, B1_11, B1_12, B1_13) VALUES (1, N'站务公告', 2, N'Y', N'Y', N'B', N'', N'', N'', '2026-01-01 00:00:00', 0, 0, 0, 0)
-- B1_ID 4
INSERT INTO P_QZ_B1 (SubID, B1_1, B1_2, B1_3, B1_4, B1_5, B1_6, B1_7, B1_8, B1_9, B1_10, B1_11, B1_12, B1_13) VALUES (0, N'新闻中心', 1, N'Y', N'Y', N'N', N'', N'', N'', '2026-01-01 00:00:00', 0, 0, 0, 0)
-- B1_ID 5
INSERT INTO P_QZ_B1 (SubID, B1_1, B1_2, B1_3, B1_4, B1_5, B1_6, B1_7, B1_8, B1_9, B1_10, B1_11, B1_12, B1_13) VALUES (4, N'站内新闻', 1, N'Y', N'Y', N'N', N'', N'', N'', '2026-01-01 00:00:00', 0, 0, 0, 0)
-- B1_ID 6
INSERT INTO P_QZ_B1 (SubID, B1_1, B1_2, B1_3, B1_4, B1_5, B1_6, B1_7, B1_8, B1_9, B1_10, B1_11, B1_12, B1_13) VALUES (4, N'业界动态', 2, N'Y', N'Y', N'N', N'', N'', N'', '2026-01-01 00:00:00', 0, 0, 0, 0)
-- B1_ID 7
INSERT INTO P_QZ_B1 (SubID, B1_1, B1_2, B1_3, B1_4, B1_5, B1_6, B1_7, B1_8, B1_9, B1_10, B1_11, B1_12, B1_13) VALUES (0, N'评分专区', 1, N'Y', N'Y', N'PB', N'', N'', N'', '2026-01-01 00:00:00', 0, 0, 0, 0)
-- B1_ID 8
INSERT INTO P_QZ_B1 (SubID, B1_1, B1_2, B1_3, B1_4, B1_5, B1_6, B1_7, B1_8, B1_9, B1_10, B1_11, B1_12, B1_13) VALUES (7, N'作品评分', 1, N'Y', N'Y', N'PB', N'', N'', N'', '2026-01-01 00:00:00', 0, 0, 0, 0)
GO

-- ===== P_QZ_AD2: ad sizes and prices, as D5_4_1 inserts them (TeldeLix/TeldeLix.AdPrices.cs:655) =====
-- AD2_ID numeric text (Default_Up checks SqlNum(AD1_7)==AD1_7), AD2_1 width, AD2_2 height,
-- AD2_3_1..4 display price, AD2_4_1..4 click price for 飘动/左浮/右浮/固定, AD2_5 position note.
-- Prices must not be 0: TelvoNo/TelvoNo.cs:336 divides the points of the user by the price.
INSERT INTO P_QZ_AD2 (AD2_ID, AD2_1, AD2_2, AD2_3_1, AD2_3_2, AD2_3_3, AD2_3_4, AD2_4_1, AD2_4_2, AD2_4_3, AD2_4_4, AD2_5) VALUES (N'1', 468, 60, 3, 2, 2, 1, 30, 20, 20, 10, N'页面顶部横幅')
INSERT INTO P_QZ_AD2 (AD2_ID, AD2_1, AD2_2, AD2_3_1, AD2_3_2, AD2_3_3, AD2_3_4, AD2_4_1, AD2_4_2, AD2_4_3, AD2_4_4, AD2_5) VALUES (N'2', 120, 240, 2, 1, 1, 1, 20, 10, 10, 10, N'页面侧边竖幅')
GO

-- ===== P_QZ_PB3 / P_QZ_PB4: one rating template with three items, as D5_3_1 / D5_3_4 insert them =====
-- (TeldeLix/TeldeLix.RatingTemplates.cs:594, TeldeLix.AdPrices.cs:176). PB4_2 scale value,label|... (the form
-- default, TeldeLix.RatingTemplates.cs:656), PB4_3 weights account,factor|... (empty = every voter counts 1).
-- PB3_ID is the identity: this template gets 1 on the empty database.
INSERT INTO P_QZ_PB3 (PB3_1) VALUES (N'综合评分')
INSERT INTO P_QZ_PB4 (PB3_ID, PB4_1, PB4_2, PB4_3) VALUES (1, N'内容', N'1,极差|2,差|3,一般|4,良|5,优', N'')
INSERT INTO P_QZ_PB4 (PB3_ID, PB4_1, PB4_2, PB4_3) VALUES (1, N'创意', N'1,极差|2,差|3,一般|4,良|5,优', N'')
INSERT INTO P_QZ_PB4 (PB3_ID, PB4_1, PB4_2, PB4_3) VALUES (1, N'表现', N'1,极差|2,差|3,一般|4,良|5,优', N'')
GO

-- ===== P_QZ_MB: templates of the home page (M1_1 module, M1_2 page, M1_3 name, M1_4 Y = active, =====
-- M1_5 HTML, M1_6 default style folder (href M1_6/mb.css); mb/9k8/mb1/1 is the built-in default,
-- LanlaDex/LanlaDex.aspx.cs:118-122). I/02 is the menu that replaces <!--区公用代码-->.
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'I', N'02', N'首页公用菜单', N'Y', N'<div><a href=index.aspx>首页</a> | <a href=AspxOS_User.aspx>会员中心</a> | <a href=MelreLix.aspx>论坛</a> | <a href=LanlaDex.aspx>新闻</a> | <a href=AspxOS_PB.aspx>评分</a> | <a href=TelvoNo.aspx>广告</a> | <a href=AspxOS_YH.aspx>积分兑换</a></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'I', N'1', N'首页', N'Y', N'<!--区公用代码--><h1>欢迎光临</h1>', N'mb/9k8/mb1/1')
GO

-- ===== P_QZ_MB: templates of the member centre (U); U/14 is the pager that PageEnd fills =====
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'02', N'会员中心菜单', N'Y', N'<div><a href=index.aspx>首页</a> | <a href=AspxOS_User.aspx?A=D1_1>会员中心</a> | <a href=AspxOS_User.aspx?A=D1_1_1>注册</a> | <a href=AspxOS_User.aspx?A=D1_1_4>登陆</a> | <a href=AspxOS_User.aspx?A=D1_1_3>我的资料</a> | <a href=AspxOS_User.aspx?A=D1_2>修改资料</a> | <a href=AspxOS_User.aspx?A=D1_3>修改密码</a> | <a href=AspxOS_User.aspx?A=D1_3_2>找回密码</a> | <a href=AspxOS_User.aspx?A=D1_4>短信</a> | <a href=AspxOS_User.aspx?A=D1_5>网址</a> | <a href=AspxOS_User.aspx?A=D1_6>通讯录</a> | <a href=AspxOS_User.aspx?A=D1_7>记事本</a> | <a href=AspxOS_User.aspx?A=LookOnline>在线</a> | <a href=AspxOS_User.aspx?A=D1_1_6>退出</a></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'1', N'会员中心', N'Y', N'<!--区公用代码--><h1>会员中心</h1>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'2', N'注册', N'Y', N'<!--区公用代码--><h2>注册</h2><form name=L method=post action=AspxOS_User.aspx target=temp onsubmit="return ck()">帐号<input name=LoginName> 密码<input type=password name=LoginPwd> 确认密码<input type=password name=LoginPwd2> 邮箱<input name=EMail> 手机<input name=CName><input type=hidden name=A value=D1_1_2><input type=submit value=注册></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'2A', N'注册关闭', N'Y', N'<!--区公用代码--><p>本站在 <!--时间范围--> 点不开放注册。</p>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'3', N'登陆', N'Y', N'<!--区公用代码--><h2>登陆</h2><form name=L method=post action=AspxOS_User.aspx onsubmit="return ck()">帐号<input name=LoginName> 密码<input type=password name=LoginPwd> <select name=Hidden><option value=N>普通</option><option value=Y>隐身</option></select> <select name=Cook><option value=0>不保存</option><option value=1>一天</option><option value=30>一月</option><option value=365>一年</option></select><input type=hidden name=GoToBack><input type=hidden name=A value=D1_1_5><input type=submit value=登陆></form><script>L.GoToBack.value=GoToBack</script>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'4', N'用户资料', N'Y', N'<!--区公用代码--><table><tr><td>帐号</td><td><!--帐号--></td></tr><tr><td>手机</td><td><!--手机--></td></tr><tr><td>性别</td><td><!--性别--></td></tr><tr><td>邮箱</td><td><!--邮箱--></td></tr><tr><td>注册时间</td><td><!--注册时间--></td></tr><tr><td>上次活动时间</td><td><!--上次活动时间--></td></tr><tr><td>上次登陆IP</td><td><!--上次登陆IP--></td></tr><tr><td>登陆方式</td><td><!--登陆方式--></td></tr><tr><td>联络方式</td><td><!--联络方式1--> <!--联络方式2--></td></tr><tr><td>发贴/精华</td><td><!--发贴总数-->/<!--精华总数--></td></tr><tr><td>积分</td><td><!--积分--></td></tr><tr><td>专家分</td><td><!--专家分--></td></tr><tr><td>被删贴数</td><td><!--被删贴数--></td></tr><tr><td>信用值</td><td><!--信用值--></td></tr><tr><td>头像</td><td><!--头像--></td></tr><tr><td>签名</td><td><!--签名--></td></tr><tr><td>在线积分</td><td><!--在线积分--></td></tr><tr><td>积分池</td><td><!--积分池--></td></tr><tr><td>银砂/金砂</td><td><!--银砂-->/<!--金砂--></td></tr><tr><td>总存款/冻结款/累计支出</td><td><!--总存款-->/<!--冻结款-->/<!--累计支出--></td></tr><tr><td>等级</td><td><!--等级--> <!--等级称号--> (<!--等级分-->/<!--升级级分-->)</td></tr><tr><td>组织帮派</td><td><!--组织帮派--></td></tr><tr><td>可转积分</td><td><!--可转积分--></td></tr><tr><td>领取积分</td><td><!--时间距离--></td></tr></table>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'5', N'修改资料', N'Y', N'<!--区公用代码--><form name=Reg method=post action=AspxOS_User.aspx><table><tr><td>帐号</td><td><!--帐号--></td></tr><tr><td>手机</td><td><!--手机--></td></tr><tr><td>性别</td><td><!--性别--></td></tr><tr><td>邮箱</td><td><!--邮箱--></td></tr><tr><td>注册时间</td><td><!--注册时间--></td></tr><tr><td>上次活动时间</td><td><!--上次活动时间--></td></tr><tr><td>上次登陆IP</td><td><!--上次登陆IP--></td></tr><tr><td>登陆方式</td><td><!--登陆方式--></td></tr><tr><td>联络方式</td><td><!--联络方式1--> <!--联络方式2--></td></tr><tr><td>发贴/精华</td><td><!--发贴总数-->/<!--精华总数--></td></tr><tr><td>积分</td><td><!--积分--></td></tr><tr><td>专家分</td><td><!--专家分--></td></tr><tr><td>被删贴数</td><td><!--被删贴数--></td></tr><tr><td>信用值</td><td><!--信用值--></td></tr><tr><td>头像</td><td><!--头像--></td></tr><tr><td>签名</td><td><!--签名--></td></tr><tr><td>在线积分</td><td><!--在线积分--></td></tr><tr><td>积分池</td><td><!--积分池--></td></tr><tr><td>银砂/金砂</td><td><!--银砂-->/<!--金砂--></td></tr><tr><td>总存款/冻结款/累计支出</td><td><!--总存款-->/<!--冻结款-->/<!--累计支出--></td></tr><tr><td>等级</td><td><!--等级--> <!--等级称号--> (<!--等级分-->/<!--升级级分-->)</td></tr><tr><td>组织帮派</td><td><!--组织帮派--></td></tr></table><input type=hidden name=Face value="<!--头像编号-->"><img name=LookPic> <img name=LookPicUP> <img name=SelPic> <span id=SelPicHTML></span> <span id=S10_8></span><input name=AddNum value=1 size=3><input type=hidden name=NowP value=10000><input type=hidden name=F1><input type=hidden name=F2><input type=hidden name=F3><input type=hidden name=F4><input type=hidden name=F5><input type=hidden name=F6><img name=F1><img name=F2><img name=F3><img name=F4><img name=F5><img name=F6><br>手机<input name=U1_2> 邮箱<input name=Email> 性别<select name=Sex><option value=1>男</option><option value=2>女</option></select> 签名<textarea name=U1_11></textarea> 联络方式<input name=U1_12> <input name=U1_13><br>隐藏：<input type=checkbox name=U1_32 value=2>手机 <input type=checkbox name=U1_32 value=5>邮箱 <input type=checkbox name=U1_32 value=9>性别 <input type=checkbox name=U1_32 value=12>联络方式1 <input type=checkbox name=U1_32 value=13>联络方式2<input type=hidden name=A value=D1_2_1><input type=submit value=保存></form><iframe src=AspxOS_UpLoad.aspx?A=User width=400 height=60 frameborder=0></iframe>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'7', N'修改密码', N'Y', N'<!--区公用代码--><form name=L method=post action=AspxOS_User.aspx onsubmit="return ck()">帐号<input name=LoginName> 原密码<input type=password name=LoginPwd> 新密码<input type=password name=NewLoginPwd> 确认<input type=password name=NewLoginPwd2><input type=hidden name=A value=D1_3_1><input type=submit value=修改></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'8', N'找回密码', N'Y', N'<!--区公用代码--><form name=L method=post action=AspxOS_User.aspx onsubmit="return ck()">帐号<input name=LoginName><input type=hidden name=A value=D1_3_3><input type=submit value=发送确认号码></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'9', N'重设密码', N'Y', N'<form name=L2 method=post action=AspxOS_User.aspx onsubmit="return ck2()">帐号<input name=LoginName> 原来密码的乱码<input name=LoginPwd> 确认号码<input name=U1_23> 新密码<input type=password name=NewLoginPwd> 确认<input type=password name=NewLoginPwd2><input type=hidden name=A value=D1_3_4><input type=submit value=重设></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'10', N'短信', N'Y', N'<!--区公用代码--><a href=AspxOS_User.aspx?A=D1_4>收件箱</a> | <a href=AspxOS_User.aspx?A=D1_4_7>回收站</a> | <a href=AspxOS_User.aspx?A=D1_4_8>发件箱</a><form name=L method=post action=AspxOS_User.aspx onsubmit="return ck()"><select name=friend onchange=MF()><option value=''''>好友</option><!--好友名单--></select> 收信人<input name=U1_1_2> 标题<input name=U7_1> 内容<textarea name=U7_2></textarea><input type=hidden name=U1_1><input type=hidden name=A value=D1_4_1><input type=submit value=发送></form><form name=L2 method=post action=AspxOS_User.aspx><table><!--信件列表--><tr class=top_table_td_bg<!--CSS变换号-->><td><input type=checkbox name=SelID value=<!--信件编号-->></td><td><!--信件状态--></td><td><a href=AspxOS_User.aspx?A=D1_4_6&ID=<!--信件编号-->><!--信件标题--></a></td><td><!--发信人--></td><td><!--发信时间--></td></tr><!--信件列表--><tr><td colspan=5><input type=checkbox name=All onclick=Sel()>全选 <input type=radio name=MySel value=Del>删除 <input type=button value=执行 onclick=CZ()></td></tr><!--信件列表--></table><input type=hidden name=A></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'12', N'读短信', N'Y', N'<!--区公用代码--><a href=AspxOS_User.aspx?A=D1_4>收件箱</a> | <a href=AspxOS_User.aspx?A=D1_4_7>回收站</a> | <a href=AspxOS_User.aspx?A=D1_4_8>发件箱</a><h3><!--信件标题--></h3><p>发信人：<!--发信人--> <!--发信日期--></p><div><!--信件内容--></div><input type=button value=回复 onclick=HF()><div id=SE><form name=L method=post action=AspxOS_User.aspx>收信人<input name=U1_1_2> 标题<input name=U7_1> 内容<textarea name=U7_2></textarea><input type=hidden name=A value=D1_4_1><input type=submit value=发送></form></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'13', N'网址', N'Y', N'<!--区公用代码--><form name=L method=post action=AspxOS_User.aspx>分类<select name=LookUrlNB onchange=GoToSel()><option value=ALL>全部</option><!--网站分类--></select><input type=hidden name=LookNBID> 网址<input name=U4_1> 名称<input name=U4_2> 分类<select name=U4_1_2><!--网站分类--></select><input type=button value=添加网址 onclick=AddU()> 新分类<input name=U4_1N><input type=button value=添加分类 onclick=AddN()> 改名<input name=NewU4_1><input type=button value=改名 onclick=AddC()><input type=button value=删除分类 onclick=AddD()><input type=hidden name=U1_1><input type=hidden name=A></form><form name=L2 method=post action=AspxOS_User.aspx><table><!--网址列表--><td><input type=checkbox name=SelID value=<!--网址编号-->><a href="<!--网站网址-->" target=_blank><!--网站名称--></a></td><!--网址列表--></table><input type=hidden name=A></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'14', N'分页', N'Y', N'<div class=PageEnd><!--分页--></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'15', N'通讯录', N'Y', N'<!--区公用代码--><form name=L method=post action=AspxOS_User.aspx>姓名<input name=U5_1> 电话<input name=U5_2> 地址<input name=U5_3><input type=hidden name=U1_1><input type=hidden name=A value=D1_6_1><input type=submit value=添加></form><form name=L2 method=post action=AspxOS_User.aspx><table><!--通讯列表--><tr class=top_table_td_bg<!--CSS变换号-->><td><input type=checkbox name=SelID value=<!--通讯编号-->></td><td><!--通讯姓名--></td><td><!--通讯电话--></td><td><!--通讯地址--></td></tr><!--通讯列表--></table><input type=hidden name=A></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'17', N'修改通讯录', N'Y', N'<!--区公用代码--><form name=L method=post action=AspxOS_User.aspx>姓名<input name=U5_1 value="<!--通讯姓名-->"> 电话<input name=U5_2 value="<!--通讯电话-->"> 地址<input name=U5_3 value="<!--通讯地址-->"><input type=hidden name=U1_1><input type=hidden name=U5_ID value="<!--通讯编号-->"><input type=hidden name=A value=D1_6_5><input type=submit value=保存></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'18', N'记事本', N'Y', N'<!--区公用代码--><form name=L method=post action=AspxOS_User.aspx>标题<input name=U6_1><input type=hidden name=U7_1> 内容<textarea name=U6_2></textarea><input type=hidden name=U1_1><input type=hidden name=A value=D1_7_1><input type=submit value=添加></form><form name=L2 method=post action=AspxOS_User.aspx><table><!--记事列表--><tr class=top_table_td_bg<!--CSS变换号-->><td><input type=checkbox name=SelID value=<!--记事编号-->></td><td><a href=AspxOS_User.aspx?A=D1_7_2&ID=<!--记事编号-->><!--记事标题--></a></td><td><!--记事日期--></td></tr><!--记事列表--></table><input type=hidden name=A></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'20', N'修改记事', N'Y', N'<!--区公用代码--><form name=L method=post action=AspxOS_User.aspx>标题<input name=U6_1 value="<!--记录标题-->"> 内容<textarea name=U6_2><!--记录内容--></textarea><input type=hidden name=U6_ID value="<!--记录编号-->"><input type=hidden name=U1_1><input type=hidden name=A value=D1_7_5><input type=submit value=保存></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'21', N'查看记事', N'Y', N'<!--区公用代码--><h3><!--记录标题--></h3><p><!--记录日期--></p><div><!--记录内容--></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'U', N'22', N'在线用户', N'Y', N'<!--区公用代码--><p>会员总数：<!--会员总数--> 最新会员：<!--最新会员--></p><a href=AspxOS_User.aspx?A=LookOnline_Reg>在线会员</a> | <a href=AspxOS_User.aspx?A=LookOnline_Guest>在线游客</a><table><!--在线列表--><tr class=top_table_td_bg<!--CSS变换号-->><td><!--在线帐号--></td><td><!--上次位置--></td><td><!--上次活动时间--></td><td><!--发表贴子--></td><td><!--可用积分--></td><td><!--等级--></td><td><!--信用--></td><td><!--来路--></td><td><!--访问--></td></tr><!--在线列表--></table>', N'mb/9k8/mb1/1')
GO

-- ===== seed rows and templates of the forum (B) =====
-- 12_8: 0 = the forum opens as frames (tree, splitter, main) (MelreLix/MelreLix.cs:173)
INSERT INTO P_QZ_S1 (S1_1, S1_2) VALUES (N'12_8', N'0')
-- 9_17: points one small poster costs, as its form (D1_5) states (MelreLix/MelreLix.PostersAndPoints.cs:31, :144)
INSERT INTO P_QZ_S1 (S1_1, S1_2) VALUES (N'9_17', N'100')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'02', N'论坛公用菜单', N'Y', N'<div><a href=MelreLix.aspx?A=index>论坛首页</a> | <a href=MelreLix.aspx?A=D1_1_5>我的版块</a> | <a href=MelreLix.aspx?A=D1_9>我的上传</a> | <a href=AspxOS_User.aspx>会员中心</a></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'1', N'用户面板', N'Y', N'<div id=User>帐号：<!--帐号--> 等级：<!--等级--> <!--等级称号--> 发贴：<!--发贴总数--> 精华：<!--精华总数--> 积分：<!--积分--> 专家分：<!--专家分--> 信用值：<!--信用值--> <!--头像--> <!--时间距离--></div><!--我感兴趣的--><div id=Tree><!--目录树--></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'2', N'中间分隔', N'Y', N'<img id=OC src=bbs/img/turn_left.gif onclick=shiftwindow()><script>showpic()</script>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'4', N'我的版块', N'Y', N'<!--区公用代码--><div id=NB><!--树形导航--></div><div id=MyNB><!--我感兴趣的栏目--></div><form name=L method=post action=MelreLix.aspx><input type=hidden name=A value=D1_1_5_3><table><!--分类列表--><tr><td><input type=checkbox name=ID value=<!--分类编号--><!--分类选择-->><!--分类名称--></td></tr><!--子类列表--><tr><td><!--空格宽度--><input type=checkbox name=ID value=<!--分类编号--><!--分类选择-->><!--分类名称--></td></tr><!--子类列表--><!--分类列表--></table><input type=submit value=保存></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'32', N'论坛首页', N'Y', N'<!--区公用代码--><!--你的位置--><div id=NB><!--树形导航--></div><div id=MyNB><!--我感兴趣的栏目--></div><div>主题<!--主题总数--> 帖子<!--帖子总数--> 会员<!--会员总数--> 最新会员<!--最新会员--> 今日<!--今日发贴--> 昨日<!--昨日发贴--> 最高日发贴<!--最高日发贴--> <!--最高日发贴发生时间--> 最高日在线<!--最高日在线--> <!--最高日在线发生时间--> 网站最高日在线<!--网站最高日在线--> <!--网站最高日在线发生时间--> 开始统计<!--开始统计日--></div><table id=Index><!--根类显示--><tr><th colspan=3><a href=MelreLix.aspx?A=D1_2&T=<!--根类编号-->><!--根类名称--></a> 版主：<!--版主名单--></th></tr><!--子类显示--><tr><td><!--图标代码--><img src=<!--图标路径-->><!--图标代码--><a href=MelreLix.aspx?A=D1_2&T=<!--子类编号-->><!--子类名称--></a> <!--简要说明--> 版主：<!--版主名单--></td><td>主题<!--本版主题数--> 总贴<!--本版总贴数--> 新贴<!--本版新贴数--></td><td><a href=MelreLix.aspx?A=D1_4&TD=<!--新贴编号-->><!--新贴标题--></a> <!--新贴作者--> <!--更新时间--></td></tr><!--子类显示--><!--根类显示--></table><div><!--友情链接--></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'36', N'论坛首页（主题）', N'Y', N'<!--区公用代码--><!--你的位置--><div id=NB><!--树形导航--></div><div id=MyNB><!--我感兴趣的栏目--></div><div>主题<!--主题总数--> 帖子<!--帖子总数--> 会员<!--会员总数--> 最新会员<!--最新会员--> 今日<!--今日发贴--> 昨日<!--昨日发贴--> 最高日发贴<!--最高日发贴--> <!--最高日发贴发生时间--> 最高日在线<!--最高日在线--> <!--最高日在线发生时间--> 网站最高日在线<!--网站最高日在线--> <!--网站最高日在线发生时间--> 开始统计<!--开始统计日--></div><div>网站在线<!--网站在线--> 论坛在线<!--论坛在线--> 会员<!--在线会员--> 游客<!--在线游客--> <!--在线名单--></div><table id=Index2><!--主题列表--><tr class=TR<!--CSS变换号-->><td><!--贴子状态--></td><td><a href=MelreLix.aspx?A=D1_4&TD=<!--贴子编号-->><!--贴子标题--></a><!--精华推荐--><!--贴数链接--> <!--贴子类型--><div id=E<!--贴子编号--> style=display:none><img name=EE<!--贴子编号-->><span id=BT_<!--贴子编号-->></span></div></td><td><a href=MelreLix.aspx?A=D1_2&T=<!--分类编号-->><!--分类名称--></a></td><td><!--回复点击--></td><td><!--字节数--></td><td><!--作者帐号--> <!--发贴时间--></td><td><!--回贴帐号--> <!--回贴时间--></td></tr><!--主题列表--></table><div><!--友情链接--></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'11', N'论坛首页（统计）', N'Y', N'<!--区公用代码--><!--你的位置--><div id=NB><!--树形导航--></div><div id=MyNB><!--我感兴趣的栏目--></div><div>主题<!--主题总数--> 帖子<!--帖子总数--> 会员<!--会员总数--> 最新会员<!--最新会员--> 今日<!--今日发贴--> 昨日<!--昨日发贴--> 最高日发贴<!--最高日发贴--> <!--最高日发贴发生时间--> 最高日在线<!--最高日在线--> <!--最高日在线发生时间--> 网站最高日在线<!--网站最高日在线--> <!--网站最高日在线发生时间--> 开始统计<!--开始统计日--></div><div>网站在线<!--网站在线--> 论坛在线<!--论坛在线--> 会员<!--在线会员--> 游客<!--在线游客--> <!--在线名单--></div><div><!--友情链接--></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'3', N'主题列表', N'Y', N'<!--区公用代码--><!--你的位置--><div id=NB><!--树形导航--></div><div id=MyNB><!--我感兴趣的栏目--></div><div>版块：<!--本版名称--> 编号<!--分类编号--> 版主：<!--本版版主--> 广播：<!--本版广播--></div><div>网站在线<!--网站在线--> 论坛在线<!--论坛在线--> 本版在线<!--本版在线--> 会员<!--在线会员--> 游客<!--在线游客--> <!--在线名单--></div><div>待审核：<!--待审核数--></div><div><input type=button value=发贴 onclick=BBS_CZ(''SendNew'') class=FT><input type=button value=小字报 onclick=BBS_CZ(''SendXzb'') class=FT> <a href=javascript:MySend()>我的主题</a> <a href=javascript:MyBBS()>我参与的</a> <a href=javascript:BBS3Day()>三天</a> <a href=javascript:BBS24Hour()>24小时</a> <a href=javascript:BBS_Good()>推荐</a> <a href=javascript:BBS_Best()>精华</a> <a href=javascript:GoDel()>回收站</a></div><form name=SH_1 onsubmit=return(Search1())><input name=Search><input name=TT value=30><select name=Sel><option value=1>标题</option><option value=10>作者</option></select><input type=submit value=搜索></form><form name=List><input type=radio name=win checked>本窗口<input type=radio name=win>新窗口</form><div id=GB></div><table id=List><!--主题列表--><tr class=TR<!--CSS变换号-->><td><!--贴子状态--></td><td><input type=checkbox name=B6_ID value=<!--贴子编号-->><a href=MelreLix.aspx?A=D1_4&TD=<!--贴子编号-->><!--贴子标题--></a><!--精华推荐--><!--贴数链接--> <!--贴子类型--><div id=E<!--贴子编号--> style=display:none><img name=EE<!--贴子编号-->><span id=BT_<!--贴子编号-->></span></div></td><td><!--分类名称--></td><td><!--回复点击--></td><td><!--字节数--></td><td><!--作者帐号--> <!--发贴时间--></td><td><!--回贴帐号--> <!--回贴时间--></td></tr><!--主题列表--></table>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'9', N'发贴', N'Y', N'<!--区公用代码--><div id=NB><!--树形导航--></div><div>广播：<!--本版广播--></div><div id=GB></div><!--发贴页面-->标题<select name=bt2 onchange=BT()><option value=>无</option><option value=[原创]>原创</option></select><input name=B1 size=60> 颜色<input name=btC size=7> 心情<input name=BQ size=2><br>类型 <!--收费帖-->收费 <!--专家帖-->专家 <!--回复帖-->回复可见 <!--版主帖-->版主可见 <!--将军帖-->等级 <!--文章帖-->文章数 <!--散分帖-->散分 数值<input name=B4 size=6> <!--版权盾-->版权盾 可见会员<input name=ToUser><br>投票项目<textarea name=TP_TXT></textarea><select name=TypeTP><option value=0>单选</option><option value=1>多选</option></select><br>内容<textarea name=story rows=10 cols=80><!--内容--></textarea><br>代码<textarea name=Code><!--源代码--></textarea><input type=submit value=发表><!--发贴页面-->', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'5', N'发贴结果', N'Y', N'<!--区公用代码--><!--你的位置--><div id=NB><!--树形导航--></div><div id=MyNB><!--我感兴趣的栏目--></div><div>版块：<!--本版名称--> 编号<!--分类编号--> 版主：<!--本版版主--></div><div>网站在线<!--网站在线--> 论坛在线<!--论坛在线--> 本版在线<!--本版在线--> 会员<!--在线会员--> 游客<!--在线游客--> <!--在线名单--></div><div>发贴成功：<a href=MelreLix.aspx?A=D1_4&TD=<!--贴子编号-->>查看贴子</a> <a href=MelreLix.aspx?A=D1_2&T=<!--分类编号-->>返回版块</a> 可用分<!--可用分变动-->（<!--可用分-->） 信用分<!--信用分变动-->（<!--信用分-->） 积分池<!--积分池变动--> <!--审核信息--></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'14', N'阅读贴子', N'Y', N'<!--区公用代码--><!--你的位置--><div id=NB><!--树形导航--></div><div id=MyNB><!--我感兴趣的栏目--></div><div>版块：<!--本版名称--> 编号<!--分类编号--> 版主：<!--本版版主--> 广播：<!--本版广播--></div><div>网站在线<!--网站在线--> 论坛在线<!--论坛在线--> 本版在线<!--本版在线--> 会员<!--在线会员--> 游客<!--在线游客--> <!--在线名单--></div><form name=List><input type=radio name=win checked>本窗口<input type=radio name=win>新窗口</form><div id=GB></div><h2 id=ZT></h2><div>点击<span id=Hit></span></div><input type=button value=发贴 onclick=BBS_CZ(''SendNew'') class=FT><input type=button value=回复 onclick=BBS_CZ(''HuiFu'') class=FT><table id=Posts><!--主题内容--><tr class=TR<!--CSS变换号-->><td><a name=<!--楼层编号-->></a><!--在线图标--><!--作者帐号--> <!--作者身份--><!--贵宾身份--> <!--作者头像--> <!--作者等级称号--> 等级<!--作者等级--> 发贴<!--发贴数量--> 可用积分<!--可用积分--></td><td>#<!--楼层编号2--> <!--贴子类型--> <!--主题标题--> <!--发贴时间--> <!--作者IP--> <!--版权盾标记--> 收入<!--收入累计--><div class=Txt><!--贴子内容--></div><!--有无签名--><!--会员签名--><div><a href=javascript:Edit(<!--贴子编号-->,<!--主题编号-->)>编辑</a> <a href=javascript:YinYong(<!--贴子编号-->,<!--主题编号-->)>引用</a> <!--删除贴子--> <a href=MelreLix.aspx?A=D1_3_5&Sel=1&TD=<!--贴子编号-->&ID=<!--主题编号--> target=temp>奖励</a> <a href=MelreLix.aspx?A=D1_3_5&Sel=2&TD=<!--贴子编号-->&ID=<!--主题编号--> target=temp>惩罚</a> <a href=MelreLix.aspx?A=D1_3_5&Sel=3&TD=<!--贴子编号-->&ID=<!--主题编号--> target=temp>精华奖</a> <a href=MelreLix.aspx?A=D1_3_5&Sel=4&TD=<!--贴子编号-->&ID=<!--主题编号--> target=temp>推荐奖</a> <a href=MelreLix.aspx?A=D1_3_5&Sel=12&TD=<!--贴子编号-->&ID=<!--主题编号--> target=temp>屏蔽</a> <a href=MelreLix.aspx?A=D1_3_5&Sel=12_1&TD=<!--贴子编号-->&ID=<!--主题编号--> target=temp>自屏蔽</a> <a href=MelreLix.aspx?A=D1_3_5&Sel=13&TD=<!--贴子编号-->&ID=<!--主题编号--> target=temp>解除屏蔽</a></div><div class=SJ><!--事件记录--></div></td></tr><!--主题内容--></table><!--发贴页面--><form name=LgS method=post action=MelreLix.aspx><input type=hidden name=A value=D1_3_1><input type=hidden name=T value=<!--分类编号-->><input type=hidden name=SelCZ value=HuiFu><input type=hidden name=SelCZ_T2 value=<!--贴子编号-->><input name=B1><input type=radio name=B3 value=1><input type=radio name=B3 value=2><input type=radio name=B3 value=3><input type=radio name=B3 value=4><input type=radio name=B3 value=5><input type=radio name=B3 value=6><input name=B4><textarea name=story></textarea><input type=submit value=快速回复></form><!--发贴页面-->', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'26', N'投票', N'Y', N'<form name=TP<!--贴子编号--> method=post action=MelreLix.aspx><input type=hidden name=A value=D1_3_4><input type=hidden name=ID value=<!--贴子编号-->><input type=hidden name=TD value=<!--主题编号-->><div>投票（<!--类型编码-->）共<!--总票数-->票</div><!--投票统计--><div><input type=<!--投票类型--> name=TP value=<!--投票编号-->><!--投票项目--> <img src=bbs/img/tp<!--投票棒号-->.gif width=<!--投票棒宽--> height=8><!--投票棒宽2--> <!--投票人数-->票</div><!--投票统计--><input type=submit value=投票></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'19', N'移动贴子', N'Y', N'<!--区公用代码--><div id=NB><!--树形导航--></div><form name=Move method=post action=MelreLix.aspx><input type=hidden name=A value=D1_3_3_3><input type=hidden name=B6_ID value=<!--贴子编号-->><input type=hidden name=T value=<!--分类编号-->><!--分类树列--><input type=submit value=移动></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'22', N'写小字报', N'Y', N'<!--区公用代码--><div id=NB><!--树形导航--></div><div>版块：<!--本版名称--> 编号<!--分类编号--> 版主：<!--本版版主--> 广播：<!--本版广播--></div><div id=GB></div><form name=LgS method=post action=MelreLix.aspx><input type=hidden name=A value=D1_5_1><input type=hidden name=T value=<!--分类编号-->><select name=bt2><option value=>无</option></select>标题<input name=B1> 内容<textarea name=story></textarea> 需要积分<!--积分设置--><input type=submit value=发表></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'28', N'查看小字报', N'Y', N'<!--区公用代码--><div id=NB><!--树形导航--></div><div>版块：<!--本版名称--> 版主：<!--本版版主--></div><div>广播：<!--本版广播--></div><div id=GB></div><h3><!--标题--></h3><div><!--内容--></div><div><!--发报人--> <!--时间--> <!--删除--></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'10', N'我的上传', N'Y', N'<!--区公用代码--><form name=O><input name=U size=60></form><table id=Up><!--列表代码--><tr class=TR<!--CSS变换号-->><td><!--编号--></td><td><!--文件名--></td><td><!--文件大小--></td><td><!--文件类型--></td><td><!--上传日期--></td><td><!--取出号--></td><td><!--操作管理--></td></tr><!--列表代码--></table>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'B', N'6', N'审核回收', N'Y', N'<!--区公用代码--><!--你的位置--><div id=NB><!--树形导航--></div><div id=MyNB><!--我感兴趣的栏目--></div><div>版块：<!--本版名称--> 编号<!--分类编号--> 版主：<!--本版版主--></div><div>待审核：<!--待审核数--></div><form name=List><input type=radio name=win checked>本窗口<input type=radio name=win>新窗口</form><div id=GB></div><table id=HS><!--主题列表--><tr class=TR<!--CSS变换号-->><td><input type=checkbox name=B6_ID value="<!--主题编号-->|<!--表号-->|<!--贴子编号-->"><a href=MelreLix.aspx?A=D2_4&TD=<!--主题编号-->&TB=<!--表号-->&ID=<!--贴子编号-->><!--贴子标题--></a> <!--贴子类型--></td><td><!--分类名称--></td><td><!--字节数--></td><td><!--作者帐号--> <!--发贴时间--></td></tr><!--主题列表--></table>', N'mb/9k8/mb1/1')
GO

-- ===== seed rows and templates of the news (N) =====
-- N/18, N/19: the static section page and title index that PassN5 writes under news/<Y>_<M>/ (LanlaDex/LanlaDex.SectionAdmin.cs)
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'02', N'新闻菜单', N'Y', N'<div><a href=/LanlaDex.aspx?A=index>新闻首页</a> | <a href=/LanlaDex.aspx?A=D1_3>发表</a> | <a href=/LanlaDex.aspx?A=D1_3_2>我的标题</a> | <a href=/LanlaDex.aspx?A=D1_3_3>管理</a></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'1', N'新闻目录', N'Y', N'<!--目录树-->', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'3', N'新闻分隔', N'Y', N'<img id=OC src=bbs/img/turn_left.gif onclick=shiftwindow()><script>showpic()</script>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'4', N'新闻首页', N'Y', N'<!--区公用代码--><table><!--分类列表--><tr><td><!--父类名称--></td><td><!--分类名称--></td></tr><!--分类列表--></table><table><!--最新列表--><tr><td><a href=<!--书名URL-->><!--书名--></a></td><td><a href=<!--章节URL-->><!--发布章节--></a></td><td><!--作者--></td><td><!--发布日期--></td></tr><!--最新列表--></table>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'5', N'分类列表', N'Y', N'<!--区公用代码--><p><!--父类名称--> &gt; <!--本类名称--> (<!--分类编号-->) <!--分类名称2--></p><div><!--分类名称--></div><table><!--最新列表--><tr><td><a href=<!--标题URL-->><!--标题--></a></td><td><!--作者--></td></tr><!--最新列表--></table>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'6', N'新建标题', N'Y', N'<!--区公用代码--><form name=L method=post action=LanlaDex.aspx onsubmit="return ck()">分类<select name=B1_ID><!--分类列表--></select> 标题<input name=N1_1> 作者<input name=N1_2> <input type=radio name=N1_8 value=1 checked>新闻 <input type=radio name=N1_8 value=2>文章 <input type=radio name=N1_8 value=3>小说 积分<!--积分--><input type=hidden name=A value=D1_3_1><input type=submit value=建立></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'7', N'我的标题', N'Y', N'<!--区公用代码--><p><!--本类名称--> <!--类别编号--></p><select name=T onchange="location.href=''LanlaDex.aspx?A=D1_3_2&T=''+this.value"><!--分类列表--></select><table><!--标题列表--><tr><td><!--标题--></td><td><!--种类--></td><td><!--日期时间--></td><td><!--人气--></td><td><!--开放情况--></td><td><!--推荐--></td><td><!--处理情况--></td><td><!--所属类别--></td><td><!--操作--></td></tr><!--标题列表--></table>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'8', N'标题管理', N'Y', N'<!--区公用代码--><!--标题列表--><div><!--标题--> <!--状态--> <!--发表人--> <!--原作者--> <!--日期时间--> <!--推荐--> <!--对外开放--> <!--类型--> <!--所属类别--> <!--操作--></div><!--标题列表-->', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'9', N'内容', N'Y', N'<!--区公用代码--><p><a href=LanlaDex.aspx?A=<!--标题URL-->&N1_ID=<!--编号-->><!--标题--></a> &gt; <!--目录名称--> [<!--本类名称--> <!--类别编号-->] <!--审批状态--></p><h3><!--副标题--></h3><p><!--录入人--> <!--录入时间--></p><div><!--内容--></div><p><a href=LanlaDex.aspx?A=D1_3_4_2&N1_ID=<!--编号-->&N2_ID=<!--目录编号-->&N5_ID=<!--贴子编号-->>修改</a> <a href=LanlaDex.aspx?A=D1_3_4_4&N1_ID=<!--编号-->&N2_ID=<!--目录编号-->&N5_ID=<!--贴子编号-->>删除</a> <a href=LanlaDex.aspx?A=D1_3_4_5&N1_ID=<!--编号-->&N2_ID=<!--目录编号-->>插入</a> <a href=LanlaDex.aspx?A=D1_3_4&N1_ID=<!--编号-->&N2_ID=<!--目录编号-->&NP=1>首页</a> <a href=LanlaDex.aspx?A=D1_3_4&N1_ID=<!--编号-->&N2_ID=<!--目录编号-->&NP=<!--LastPage-->>上一页</a> <a href=LanlaDex.aspx?A=D1_3_4&N1_ID=<!--编号-->&N2_ID=<!--目录编号-->&NP=<!--NextPage-->>下一页</a> <a href=LanlaDex.aspx?A=D1_3_4&N1_ID=<!--编号-->&N2_ID=<!--目录编号-->&NP=<!--EndPage-->>尾页</a> <!--NowPage-->/<!--MaxPage--></p><span id=Set_1></span><form name=LgS method=post action=LanlaDex.aspx onsubmit="return ck()">副标题<input name=N5_1> 内容<textarea name=story></textarea><input type=hidden name=N1_ID value=<!--编号-->><input type=hidden name=N2_ID value=<!--目录编号-->><input type=hidden name=B1_ID value=<!--类别号-->><input type=hidden name=N1_8 value=<!--N1_8-->><input type=hidden name=A value=D1_3_4_1><input type=submit value=添加></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'10', N'目录', N'Y', N'<!--区公用代码--><p><!--标题--> [<!--本类名称--> <!--类别编号--> <!--类别号-->]</p><span id=Set_1></span><form name=L method=post action=LanlaDex.aspx onsubmit="return ck()">目录名称<input name=N2_1> 排序<input name=N2_3 value=0><input type=hidden name=N1_ID value=<!--编号-->><input type=hidden name=A value=D1_3_5_2><input type=submit value=添加目录></form><form name=Reg method=post action=LanlaDex.aspx onsubmit="return Ck2()"><!--目录列表--><div><input type=radio name=N2_ID value=<!--目录编号-->><!--目录状态--><a href="<!--目录URL-->"><!--目录名称--></a> <!--目录排队--> <!--目录时间--></div><!--目录列表--><input type=radio name=Sel value=Sub>添加子目录 <input type=radio name=Sel value=Edit>修改 <input type=radio name=Sel value=Del>删除 <input type=radio name=Sel value=Move>移动<input type=hidden name=A value=D1_3_5_3><input type=submit value=执行></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'11', N'添加子目录', N'Y', N'<!--区公用代码--><p><!--标题--> &gt; <!--上级目录--> [<!--本类名称--> <!--类别编号--> <!--类别号-->]</p><form name=L method=post action=LanlaDex.aspx>目录名称<input name=N2_1> 排序<input name=N2_3 value=0><input type=hidden name=N2_ID value=<!--目录编号-->><input type=hidden name=N1_ID value=<!--标题编号-->><input type=hidden name=A value=D1_3_5_5><input type=submit value=添加></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'12', N'修改目录', N'Y', N'<!--区公用代码--><p><!--标题--> &gt; <!--上级目录--> [<!--本类名称--> <!--类别编号--> <!--类别号-->]</p><form name=L method=post action=LanlaDex.aspx>目录名称<input name=N2_1 value="<!--目录名称-->"> 排序<input name=N2_3 value="<!--目录排队-->"><input type=hidden name=N2_ID value=<!--目录编号-->><input type=hidden name=N1_ID value=<!--标题编号-->><input type=hidden name=A value=D1_3_5_7><input type=submit value=保存></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'13', N'移动目录', N'Y', N'<!--区公用代码--><p><!--标题--> [<!--本类名称--> <!--类别编号--> <!--类别号-->]</p><form name=Reg method=post action=LanlaDex.aspx><!--目录列表--><div><input type=radio name=N2_ID value=<!--目录编号-->><!--目录状态--><!--目录名称--> <!--目录排队--> <!--目录时间--></div><!--目录列表--><input type=hidden name=N2_IDT value=<!--被移编号-->><input type=hidden name=A value=D1_3_6><input type=submit value=移到这里></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'14', N'自定义首页', N'Y', N'<!--区公用代码--><table><!--分类列表--><tr><td><!--父类名称--></td><td><!--分类名称--></td></tr><!--分类列表--></table>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'15', N'修改内容', N'Y', N'<!--区公用代码--><p><a href=LanlaDex.aspx?A=<!--标题URL-->&N1_ID=<!--编号-->><!--标题--></a> &gt; <!--目录名称--> [<!--本类名称--> <!--类别编号--> <!--类别号-->]</p><form name=LgS method=post action=LanlaDex.aspx>副标题<input name=N5_1 value="<!--副标题-->"> 内容<textarea name=story><!--内容--></textarea><input type=hidden name=N1_ID value=<!--编号-->><input type=hidden name=N2_ID value=<!--目录编号-->><input type=hidden name=N5_ID value=<!--贴子编号-->><input type=hidden name=N5_TB value=<!--表号-->><input type=hidden name=A value=D1_3_4_3><input type=submit value=保存></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'16', N'插入内容', N'Y', N'<!--区公用代码--><p><a href=LanlaDex.aspx?A=<!--标题URL-->&N1_ID=<!--编号-->><!--标题--></a> &gt; <!--目录名称--> [<!--本类名称--> <!--类别编号-->]</p><form name=LgS method=post action=LanlaDex.aspx>副标题<input name=N5_1> 内容<textarea name=story></textarea><input type=hidden name=N1_ID value=<!--编号-->><input type=hidden name=N2_ID value=<!--目录编号-->><input type=hidden name=B1_ID value=<!--类别号-->><input type=hidden name=N5_ID value=<!--插入号-->><input type=hidden name=A value=D1_3_4_6><input type=submit value=插入></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'17', N'贴子管理', N'Y', N'<!--区公用代码--><!--标题列表--><div><!--标题--> <!--状态--> <!--HTM文件--> <!--生成HTM--> <!--发表人--> <!--日期时间--> <!--操作--></div><!--标题列表-->', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'18', N'内容页', N'Y', N'<!--区公用代码--><h2><!--标题--></h2><h3><!--副标题--></h3><p><!--作者--> <!--日期时间--></p><div><!--内容--></div><p><!--翻页--></p>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'19', N'目录页', N'Y', N'<!--区公用代码--><h2><!--标题--></h2><p><!--作者--></p><!--目录列表--><div><!--目录状态--><!--目录名称--> <!--目录时间--></div><!--目录列表-->', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'24', N'新闻首页1', N'Y', N'<!--区公用代码--><table><!--分类列表--><tr><td><!--父类名称--></td><td><!--分类名称--></td></tr><!--分类列表--></table><table><!--最新列表--><tr><td><!--类别--></td><td><a href=<!--标题URL-->><!--标题--></a></td><td><!--作者--></td></tr><!--最新列表--></table>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'25', N'新闻首页2', N'Y', N'<!--区公用代码--><table><!--分类列表--><tr><td><!--父类名称--></td><td><!--分类名称--></td></tr><!--分类列表--></table><table><!--最新列表--><tr><td><!--类别--></td><td><a href=<!--标题URL-->><!--标题--></a></td><td><!--作者--></td></tr><!--最新列表--></table>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'N', N'26', N'新闻首页3', N'Y', N'<!--区公用代码--><table><!--分类列表--><tr><td><!--父类名称--></td><td><!--分类名称--></td></tr><!--分类列表--></table><table><!--最新列表--><tr><td><a href=<!--书名URL-->><!--书名--></a></td><td><a href=<!--章节URL-->><!--发布章节--></a></td><td><!--作者--></td><td><!--发布日期--></td></tr><!--最新列表--></table>', N'mb/9k8/mb1/1')
GO

-- ===== seed rows and templates of the ads (AD) =====
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'AD', N'02', N'广告系统菜单', N'Y', N'<div><a href=index.aspx>首页</a> | <a href=TelvoNo.aspx?A=D1_1>申请广告</a> | <a href=TelvoNo.aspx?A=D1_4>广告管理</a></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'AD', N'1', N'申请广告', N'Y', N'<!--区公用代码--><table><tr><td>广告位</td><td>显示:飘动</td><td>显示:左浮</td><td>显示:右浮</td><td>显示:固定</td><td>点击:飘动</td><td>点击:左浮</td><td>点击:右浮</td><td>点击:固定</td><td>位置</td></tr><!--广告说明--></table><form name=L method=post action=TelvoNo.aspx?A=D1_2 onsubmit="return ck()">广告位<select name=AD1_7><!--广告位--></select> 播放方式<select name=AD1_2><option value=1>飘动</option><option value=2>左浮</option><option value=3>右浮</option><option value=4>固定</option></select> 计费方式<select name=AD1_3><option value=3>显示</option><option value=4>点击</option></select> 类型<select name=AD1_8><option value=1>图片</option><option value=2>文字</option><option value=3>媒体</option><option value=4>Flash</option></select><input type=submit value=下一步></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'AD', N'2', N'广告设置', N'Y', N'<!--区公用代码--><form name=L method=post action=TelvoNo.aspx?A=D1_3 onsubmit="return ck()">类型：<!--类型--> 播放方式：<!--播放方式--> 计费方式：<!--计费方式--> 广告位：<!--选择广告位--> 单价：<!--广告价--> 积分：<!--用户积分--> 最多：<span id=MaxAD></span> 次数<input name=AD1_4><input type=hidden name=AD1_2 value=<!--AD1_2-->><input type=hidden name=AD1_3 value=<!--AD1_3-->><input type=hidden name=AD1_7 value=<!--AD1_7-->><input type=hidden name=AD1_8 value=<!--AD1_8-->><input type=submit value=投放></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'AD', N'3', N'广告管理', N'Y', N'<!--区公用代码--><table><!--广告列表--><tr><td><!--广告人--></td><td><!--类型--></td><td><!--播放方式--></td><td><!--计费方式--></td><td><!--广告位--></td><td><!--广告价--></td><td><!--广告数--></td><td><!--已投数--></td><td><!--申请日--></td><td><!--审核--></td><td><!--播放--></td><td><!--计费状态--></td><td><!--预览广告--></td><td><!--修改--></td><td><!--充值--></td><td><!--删除--></td></tr><!--广告列表--></table>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'AD', N'4', N'广告内容', N'Y', N'<!--区公用代码--><div><!--读取广告--></div><form name=L method=post action=TelvoNo.aspx?A=D1_4_4><input type=hidden name=AD1_ID value=<!--AD1_ID-->><!--广告内容代码-->文字<input name=AD1_9><!--广告内容代码-->文件地址<input name=AD1_9><!--广告内容代码--> 链接<input name=AD1_10><input type=submit value=保存></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'AD', N'5', N'增加投放', N'Y', N'<!--区公用代码--><form name=L method=post action=TelvoNo.aspx?A=D1_4_7 onsubmit="return ck()">类型：<!--类型--> 播放方式：<!--播放方式--> 计费方式：<!--计费方式--> 广告位：<!--选择广告位--> 单价：<!--广告价--> 总数：<!--总广告数--> 已用：<!--已用广告数--> 积分：<!--用户积分--> 最多：<span id=MaxAD></span> 增加<input name=AD1_4><input type=hidden name=AD1_ID value=<!--AD1_ID-->><input type=submit value=充值></form>', N'mb/9k8/mb1/1')
GO

-- ===== seed rows and templates of the points exchange (YH) =====
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'YH', N'02', N'积分兑换菜单', N'Y', N'<div><a href=index.aspx>首页</a> | <a href=AspxOS_YH.aspx>积分兑换</a></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'YH', N'1', N'积分兑换', N'Y', N'<!--区公用代码--><p>积分：<!--积分--> 银砂：<!--银砂--> 金砂：<!--金砂--> 社区币：<!--社区币--></p><form name=L1 method=post action=AspxOS_YH.aspx?A=D1_2 onsubmit="return ck1()">积分换银砂（<!--银砂：积分-->积分一个）<input name=Y1_1 size=5><input type=hidden name=Sel value=1><input type=hidden name=Set value=<!--银砂：积分-->><input type=submit value=兑换></form><form name=L2 method=post action=AspxOS_YH.aspx?A=D1_2 onsubmit="return ck2()">积分换金砂（<!--金砂：积分-->积分一个）<input name=Y1_1 size=5><input type=hidden name=Sel value=2><input type=hidden name=Set value=<!--金砂：积分-->><input type=submit value=兑换></form><form name=L3 method=post action=AspxOS_YH.aspx?A=D1_2 onsubmit="return ck3()">积分换社区币（<!--社区币：积分-->积分一个）<input name=Y1_1 size=5><input type=hidden name=Sel value=3><input type=hidden name=Set value=<!--社区币：积分-->><input type=submit value=兑换></form><form name=L4 method=post action=AspxOS_YH.aspx?A=D1_2 onsubmit="return ck4()">银砂换积分<input name=Y1_1 size=5><input type=hidden name=Sel value=4><input type=hidden name=U1_27 value=<!--银砂-->><input type=submit value=兑换></form><form name=L5 method=post action=AspxOS_YH.aspx?A=D1_2 onsubmit="return ck5()">金砂换积分<input name=Y1_1 size=5><input type=hidden name=Sel value=5><input type=hidden name=U1_28 value=<!--金砂-->><input type=submit value=兑换></form><form name=L6 method=post action=AspxOS_YH.aspx?A=D1_2 onsubmit="return ck6()">社区币换积分<input name=Y1_1 size=5><input type=hidden name=Sel value=6><input type=hidden name=U1_29 value=<!--社区币-->><input type=submit value=兑换></form>', N'mb/9k8/mb1/1')
GO

-- ===== seed rows and templates of the rating posts (PB) =====
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'PB', N'02', N'评分区菜单', N'Y', N'<div><a href=index.aspx>首页</a> | <a href=AspxOS_PB.aspx?A=index>评分首页</a></div>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'PB', N'1', N'目录树', N'Y', N'<div>帐号：<!--帐号--></div><!--目录树-->', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'PB', N'2', N'框架开关', N'Y', N'<img id=OC name=OC src=bbs/img/turn_left.gif onclick=shiftwindow()><script>showpic()</script>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'PB', N'3', N'发表评比贴', N'Y', N'<!--区公用代码--><form name=LgS method=post action=AspxOS_PB.aspx onsubmit="return ck()"><input type=hidden name=A value=D1_3_1><input type=hidden name=T value=<!--分类号-->>标题<input name=B1> 模版<select name=PB3_ID><!--模版库--></select><input type=submit value=发表></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'PB', N'4', N'评分首页', N'Y', N'<!--区公用代码--><h1>评分专区</h1>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'PB', N'5', N'评比项目', N'Y', N'<!--区公用代码--><h2><!--投比标题--></h2><table><!--主题列表--><tr class=tr<!--CSS变换号-->><td><!--项目名称--></td><td><!--投票评比--></td><td><!--票数--></td><td><!--操作--></td></tr><!--主题列表--></table><form name=LgS method=post action=AspxOS_PB.aspx onsubmit="return ck()"><input type=hidden name=A value=D1_2_3><input type=hidden name=TD value=<!--评比号-->>项目名称<input name=B1> 打分标准<input name=PB2_2 value="1,差|2,中|3,好"> 权重<input name=PB2_3><input type=submit value=添加项目></form>', N'mb/9k8/mb1/1')
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5, M1_6) VALUES (N'PB', N'6', N'评比贴列表', N'Y', N'<!--区公用代码--><input type=button value=发表评比贴 onclick=BBS_CZ()><table><!--主题列表--><tr class=tr<!--CSS变换号-->><td><input type=checkbox name=SelID value=<!--评比号-->></td><td><!--评比状态--></td><td><!--标题--></td><td><!--发贴人--></td><td><!--发贴时间--></td><td><!--评分--></td><td><!--差距分--></td></tr><!--主题列表--></table>', N'mb/9k8/mb1/1')
GO
