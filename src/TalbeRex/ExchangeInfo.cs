/*
 * Defines column indexes for the publish, schema and subscribe-server grids, a publish mode, and a
 * brand name and ID pair.
 */
using System;


namespace TalbeRex
{
    /// <summary>
    /// Grid column indexes start at 1 because column 0 is the fixed row-header column.
    /// </summary>
    public enum EPublishGridCol
    { 
        SN = 1, 
        DBName=2, 
        BrandID = 3, 
        DBDisplayName=4,
        BrandName=5,
        Version = 6, 
        Size=7, 
        CreateDate=8
    }

    /// <summary>
    /// With no explicit values, Online is 0 and OffLine is 1.
    /// </summary>
    public enum EDataPublishMode
    {
        Online,OffLine
    }

    public enum ESchemaGridCol
    { 
        SN=1, 
        DBName=2,
        DBDisplayName=3, 
        Version=4,  
        Size=5, 
        CreateDate=6
    }

    public enum ESubscribeServerGridCol
    {
        SN = 1,
        ID = 2,
        IsSubscribe = 3,
        HostName = 4,
        Port = 5
    }

    /// <summary>
    /// As a struct, it is copied on assignment, and a default instance has both fields null.
    /// </summary>
    public struct SBrandInfo
    {
        public string BrandName;
        public string BrandID;
    }
}
