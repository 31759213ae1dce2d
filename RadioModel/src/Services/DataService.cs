/*
 * Stores favourite stations and recordings in one SQLite file in the app's local data folder. Each
 * call opens its own connection, makes sure both tables exist, does one operation and closes it.
 * No connection is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RadioModel.Models;
using SQLite;

namespace RadioModel.Services
{
    /// <summary>
    /// The local database: favourite stations and recordings.
    /// </summary>
    public class DataService
    {
        SQLiteConnection Open()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Creates the folder when missing and does nothing when it already exists.
            Directory.CreateDirectory(folder);
            var connection = new SQLiteConnection(Path.Combine(folder, RadioService.LocalDBName));
            // Makes each table when missing, so reads on a fresh install find empty tables instead
            // of failing.
            connection.CreateTable<Radio>();
            connection.CreateTable<RadioRecorded>();
            return connection;
        }

        public List<T> GetAll<T>() where T : new()
        {
            using (var connection = Open())
                return connection.Table<T>().ToList();
        }

        public void Insert<T>(T item)
        {
            using (var connection = Open())
                connection.Insert(item, typeof(T));
        }

        public void Delete<T>(object primaryKey)
        {
            using (var connection = Open())
                connection.Delete<T>(primaryKey);
        }
    }
}
