#!/usr/bin/env bash
# Sourced by test.sh and start-site.sh: installs the missing Debian packages and starts MariaDB
# with the test user that the tests and the README use.
need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v mariadbd >/dev/null || need+=(mariadb-server)
command -v fastcgi-mono-server4 >/dev/null || need+=(mono-fastcgi-server4)
command -v nginx >/dev/null || need+=(nginx-light)
if [ ${#need[@]} -gt 0 ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}"
fi
if ! mysqladmin ping >/dev/null 2>&1; then
    service mariadb start >/dev/null 2>&1 || (mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld && (mysqld_safe >/dev/null 2>&1 &))
    for i in $(seq 1 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -uroot -e "CREATE USER IF NOT EXISTS 'nortafen_test'@'localhost' IDENTIFIED BY 'nortafen_test'; CREATE USER IF NOT EXISTS 'nortafen_test'@'127.0.0.1' IDENTIFIED BY 'nortafen_test'; GRANT ALL PRIVILEGES ON *.* TO 'nortafen_test'@'localhost'; GRANT ALL PRIVILEGES ON *.* TO 'nortafen_test'@'127.0.0.1'; FLUSH PRIVILEGES;"
export NORTAFEN_TEST_MYSQL="server=127.0.0.1;port=3306;user id=nortafen_test;password=nortafen_test;SslMode=None;charset=utf8mb4"
