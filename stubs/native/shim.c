/* Stands in for the sqlite3 plug-in that the engine's player links in (the "__Internal" library of
   src/SqliteDatabaseEncrypted.cs): each _sqlite3_* function hands on to SQLCipher's sqlite3_*. */
#define SQLITE_HAS_CODEC 1
#include <sqlcipher/sqlite3.h>

int _sqlite3_open(const char *filename, sqlite3 **db) { return sqlite3_open(filename, db); }
int _sqlite3_close(sqlite3 *db) { return sqlite3_close(db); }
int _sqlite3_prepare_v2(sqlite3 *db, const char *sql, int n, sqlite3_stmt **stmt, const char **tail) { return sqlite3_prepare_v2(db, sql, n, stmt, tail); }
int _sqlite3_step(sqlite3_stmt *stmt) { return sqlite3_step(stmt); }
int _sqlite3_finalize(sqlite3_stmt *stmt) { return sqlite3_finalize(stmt); }
const char *_sqlite3_errmsg(sqlite3 *db) { return sqlite3_errmsg(db); }
int _sqlite3_column_count(sqlite3_stmt *stmt) { return sqlite3_column_count(stmt); }
const char *_sqlite3_column_name(sqlite3_stmt *stmt, int i) { return sqlite3_column_name(stmt, i); }
int _sqlite3_column_type(sqlite3_stmt *stmt, int i) { return sqlite3_column_type(stmt, i); }
sqlite3_int64 _sqlite3_column_int64(sqlite3_stmt *stmt, int i) { return sqlite3_column_int64(stmt, i); }
const unsigned char *_sqlite3_column_text(sqlite3_stmt *stmt, int i) { return sqlite3_column_text(stmt, i); }
double _sqlite3_column_double(sqlite3_stmt *stmt, int i) { return sqlite3_column_double(stmt, i); }
const void *_sqlite3_column_blob(sqlite3_stmt *stmt, int i) { return sqlite3_column_blob(stmt, i); }
int _sqlite3_column_bytes(sqlite3_stmt *stmt, int i) { return sqlite3_column_bytes(stmt, i); }
int _sqlite3_key(sqlite3 *db, const void *key, int n) { return sqlite3_key(db, key, n); }
