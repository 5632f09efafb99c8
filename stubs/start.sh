#!/usr/bin/env bash
# 启动测试和示例需要的数据库:MariaDB(装入 src/EXP/Database/EXP.sql)和它前面的 SQL Server 替身 stubs/SqlServerStub。
# 没有 MariaDB 时先安装。已在运行的 MariaDB 和替身沿用,数据库 EXP 每次重新装入。
set -euo pipefail
cd "$(dirname "$0")/.."
DIR=/tmp/exp-db
SOCK=$DIR/mariadb.sock
DB_PORT=3307   # MariaDB
TDS_PORT=1433  # SQL Server 替身,App.config 的连接字符串指向它
export PATH=$PATH:/usr/sbin

command -v mariadbd >/dev/null || { apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -yq mariadb-server; }
answers() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

if ! answers $DB_PORT; then
  rm -rf $DIR && mkdir -p $DIR
  mariadb-install-db --no-defaults --user=root --datadir=$DIR/data --auth-root-authentication-method=normal >$DIR/install.log
  setsid mariadbd --no-defaults --user=root --datadir=$DIR/data --socket=$SOCK --bind-address=127.0.0.1 \
    --port=$DB_PORT --pid-file=$DIR/mariadb.pid --skip-name-resolve >$DIR/mariadb.log 2>&1 </dev/null &
  for _ in $(seq 60); do mariadb-admin --socket=$SOCK ping >/dev/null 2>&1 && break; sleep 1; done
fi
mariadb --socket=$SOCK -u root <<'SQL'
DROP DATABASE IF EXISTS EXP;
CREATE DATABASE EXP CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS exp IDENTIFIED BY 'exp';
GRANT ALL ON EXP.* TO exp;
SQL
mariadb --socket=$SOCK -u root EXP <src/EXP/Database/EXP.sql

if ! answers $TDS_PORT; then
  dotnet build stubs/SqlServerStub -c Release -o $DIR/stub >$DIR/build.log || { cat $DIR/build.log; exit 1; }
  setsid dotnet $DIR/stub/SqlServerStub.dll $TDS_PORT $DB_PORT >$DIR/stub.log 2>&1 </dev/null &
  for _ in $(seq 30); do answers $TDS_PORT && break; sleep 1; done
fi
answers $TDS_PORT || { cat $DIR/stub.log; exit 1; }
echo "MariaDB on 127.0.0.1:$DB_PORT, SQL Server stand-in on 127.0.0.1:$TDS_PORT (logs in $DIR)"
